// Stand-in for the PlayMaker add-on's runtime: FSMs built in code, their states, actions, transitions, events and variables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// These attributes drop their arguments here, while PlayMaker's own keep them for its editor
    /// to read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)] public sealed class ActionCategoryAttribute : Attribute { public ActionCategoryAttribute(string category) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string text) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RequiredFieldAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class UIHintAttribute : Attribute { public UIHintAttribute(UIHint hint) { } }
    public enum UIHint { None, Animation, Variable }

    public abstract class NamedVariable
    {
        public string Name = "";
        internal virtual NamedVariable Copy(Dictionary<object, object> map) => (NamedVariable)MemberwiseClone();
    }
    public class FsmFloat : NamedVariable { public float Value; public static implicit operator FsmFloat(float v) => new FsmFloat { Value = v }; }
    public class FsmInt : NamedVariable { public int Value; public static implicit operator FsmInt(int v) => new FsmInt { Value = v }; }
    public class FsmBool : NamedVariable { public bool Value; public static implicit operator FsmBool(bool v) => new FsmBool { Value = v }; }
    public class FsmString : NamedVariable { public string Value = ""; public static implicit operator FsmString(string v) => new FsmString { Value = v }; }
    public class FsmVector2 : NamedVariable { public Vector2 Value; public static implicit operator FsmVector2(Vector2 v) => new FsmVector2 { Value = v }; }
    public class FsmVector3 : NamedVariable { public Vector3 Value; public static implicit operator FsmVector3(Vector3 v) => new FsmVector3 { Value = v }; }
    public class FsmMaterial : NamedVariable { public Material Value; public static implicit operator FsmMaterial(Material v) => new FsmMaterial { Value = v }; }
    public class FsmGameObject : NamedVariable
    {
        public GameObject Value;
        public static implicit operator FsmGameObject(GameObject v) => new FsmGameObject { Value = v };
        internal override NamedVariable Copy(Dictionary<object, object> map) =>
            new FsmGameObject { Name = Name, Value = Value != null && map.TryGetValue(Value, out var m) ? (GameObject)m : Value };
    }

    public enum OwnerDefaultOption { UseOwner, SpecifyGameObject }

    /// <summary>The owner, or a given GameObject variable.</summary>
    public class FsmOwnerDefault
    {
        public OwnerDefaultOption OwnerOption;
        public FsmGameObject GameObject;
        public FsmOwnerDefault() { }
        public FsmOwnerDefault(GameObject go) { OwnerOption = OwnerDefaultOption.SpecifyGameObject; GameObject = go; }
    }

    public class FsmEvent
    {
        public string Name { get; }
        public FsmEvent(string name) { Name = name; }
    }

    public class FsmState
    {
        public string Name { get; }
        public Fsm Fsm { get; }
        public readonly List<FsmStateAction> Actions = new List<FsmStateAction>();
        public readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();
        internal FsmState(Fsm fsm, string name) { Fsm = fsm; Name = name; }

        /// <summary>Adds an action; its null variable fields get default variables, as PlayMaker's loader leaves none null.</summary>
        public FsmState AddAction(FsmStateAction action)
        {
            action.Fsm = Fsm;
            action.State = this;
            for (var t = action.GetType(); t != typeof(FsmStateAction); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(action) != null) continue;
                    var ft = f.FieldType;
                    if (typeof(NamedVariable).IsAssignableFrom(ft) || ft == typeof(FsmOwnerDefault)) f.SetValue(action, Activator.CreateInstance(ft));
                    else if (ft.IsArray && typeof(NamedVariable).IsAssignableFrom(ft.GetElementType())) f.SetValue(action, Array.CreateInstance(ft.GetElementType(), 0));
                }
            Actions.Add(action);
            return this;
        }

        public FsmState AddTransition(string eventName, string toState) { Transitions[eventName] = toState; return this; }
    }

    public class Fsm
    {
        readonly PlayMakerFSM owner;
        public string Name = "FSM";
        public readonly List<FsmState> States = new List<FsmState>();
        public string StartState;
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName => ActiveState?.Name;
        public GameObject GameObject => owner.gameObject;
        public string OwnerName => owner.name;
        int entry;
        FsmStateAction current;
        int currentEntry;

        internal Fsm(PlayMakerFSM owner) { this.owner = owner; }

        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            var s = new FsmState(this, name);
            States.Add(s);
            if (StartState == null) StartState = name;
            foreach (var a in actions) s.AddAction(a);
            return s;
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            if (ownerDefault == null) return null;
            return ownerDefault.OwnerOption == OwnerDefaultOption.UseOwner ? GameObject : ownerDefault.GameObject?.Value;
        }

        public void Event(FsmEvent fsmEvent) { if (fsmEvent != null) Event(fsmEvent.Name); }

        /// <summary>Takes the active state's transition on that event at once; anything else is ignored.</summary>
        public void Event(string eventName)
        {
            if (eventName == null || ActiveState == null) return;
            if (current != null && currentEntry != entry) return;
            if (!ActiveState.Transitions.TryGetValue(eventName, out var to)) return;
            var next = States.First(s => s.Name == to);
            foreach (var a in ActiveState.Actions) Run(a, a.OnExit, entry);
            Enter(next);
        }

        public void SendEventToFsmOnGameObject(GameObject gameObject, string fsmName, FsmEvent fsmEvent)
        {
            if (gameObject == null || fsmEvent == null) return;
            foreach (var fsm in gameObject.GetComponents<PlayMakerFSM>().Where(f => f.FsmName == fsmName)) fsm.Fsm.Event(fsmEvent);
        }

        internal void Start()
        {
            if (ActiveState == null && StartState != null) Enter(States.First(s => s.Name == StartState));
        }

        void Enter(FsmState state)
        {
            ActiveState = state;
            int id = ++entry;
            foreach (var a in state.Actions) a.Finished = false;
            foreach (var a in state.Actions.ToList())
            {
                Run(a, a.OnEnter, id);
                if (entry != id) return;
            }
            CheckFinished(id);
        }

        internal void Update()
        {
            if (ActiveState == null) return;
            int id = entry;
            foreach (var a in ActiveState.Actions.ToList())
            {
                if (!a.Finished) Run(a, a.OnUpdate, id);
                if (entry != id) return;
            }
            CheckFinished(id);
        }

        void CheckFinished(int id)
        {
            if (entry == id && ActiveState.Actions.All(a => a.Finished)) Event("FINISHED");
        }

        void Run(FsmStateAction action, Action method, int id)
        {
            var (prev, prevEntry) = (current, currentEntry);
            (current, currentEntry) = (action, id);
            try { method(); }
            finally { (current, currentEntry) = (prev, prevEntry); }
        }

        internal Fsm Copy(PlayMakerFSM newOwner, Dictionary<object, object> map)
        {
            var fsm = new Fsm(newOwner) { Name = Name, StartState = StartState };
            var vars = new Dictionary<object, object>();
            object CopyValue(object v)
            {
                if (v == null) return null;
                if (map.TryGetValue(v, out var m) || vars.TryGetValue(v, out m)) return m;
                switch (v)
                {
                    case NamedVariable nv: return vars[v] = nv.Copy(map);
                    case FsmOwnerDefault od: return vars[v] = new FsmOwnerDefault { OwnerOption = od.OwnerOption, GameObject = (FsmGameObject)CopyValue(od.GameObject) };
                    case NamedVariable[] arr:
                        var na = (Array)arr.Clone();
                        for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(arr[i]), i);
                        return na;
                    default: return v;
                }
            }
            foreach (var s in States)
            {
                var ns = fsm.AddState(s.Name);
                foreach (var t in s.Transitions) ns.Transitions[t.Key] = t.Value;
                foreach (var a in s.Actions)
                {
                    var na = a.Copy();
                    for (var t = a.GetType(); t != typeof(object); t = t.BaseType)
                        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(na, CopyValue(f.GetValue(a)));
                    na.Fsm = fsm; na.State = ns;
                    ns.Actions.Add(na);
                }
            }
            return fsm;
        }
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public FsmState State { get; internal set; }
        public GameObject Owner => Fsm.GameObject;
        public bool Finished { get; internal set; }
        public void Finish() => Finished = true;
        public void LogWarning(string text) => Debug.LogWarning(text);
        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }
        internal FsmStateAction Copy() => (FsmStateAction)MemberwiseClone();
    }
}

/// <summary>The component that runs one FSM: the start state is entered on Start, active actions update each frame.</summary>
public class PlayMakerFSM : MonoBehaviour, ICloneHook
{
    Fsm fsm;
    public Fsm Fsm => fsm ??= new Fsm(this);
    public string FsmName { get => Fsm.Name; set => Fsm.Name = value; }
    public string ActiveStateName => Fsm.ActiveStateName;

    public void SendEvent(string eventName) => Fsm.Event(eventName);

    public static void BroadcastEvent(string eventName)
    {
        foreach (var f in FindObjectsOfType<PlayMakerFSM>().Where(f => f.enabled)) f.Fsm.Event(eventName);
    }

    void ICloneHook.Cloned(Dictionary<object, object> map)
    {
        if (fsm != null) fsm = fsm.Copy(this, map);
    }

    void Start() => Fsm.Start();
    void Update() => Fsm.Update();
}
