// Stand-in for the FullInspector add-on: editor attributes that do nothing at run time, and its base classes.
using System;
using UnityEngine;

namespace FullInspector
{
    public enum CommentType { None, Info, Warning, Error }

    /// <summary>
    /// The arguments of these attributes are dropped here, while FullInspector's own versions keep
    /// them for its editor to read.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorOrderAttribute : Attribute { public InspectorOrderAttribute(double order) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class ShowInInspectorAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorHeaderAttribute : Attribute { public InspectorHeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorMarginAttribute : Attribute { public InspectorMarginAttribute(int margin) { } }
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)] public sealed class InspectorCategoryAttribute : Attribute { public InspectorCategoryAttribute(string category) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorTooltipAttribute : Attribute { public InspectorTooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.All)]
    public sealed class InspectorCommentAttribute : Attribute
    {
        public InspectorCommentAttribute(string comment) { }
        public InspectorCommentAttribute(CommentType type, string comment) { }
    }
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorHidePrimaryAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorKeyWidthAttribute : Attribute { public InspectorKeyWidthAttribute(float width) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorShowIfAttribute : Attribute { public InspectorShowIfAttribute(string member) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorNameAttribute : Attribute { public InspectorNameAttribute(string name) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorRangeAttribute : Attribute { public InspectorRangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorDividerAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class InspectorIndentAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class NotSerializedAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class CommentAttribute : Attribute { public CommentAttribute(string comment) { } }

    public class FullSerializerSerializer { }

    [Serializable]
    public class BaseObject { }

    public class BaseBehavior : MonoBehaviour
    {
        /// <summary>
        /// Empty in this stub, whereas FullInspector's BaseBehavior restores the object's
        /// serialized state in Awake.
        /// </summary>
        protected virtual void Awake() { }
    }

    public class BaseBehavior<TSerializer> : BaseBehavior { }

    public class BaseScriptableObject<TSerializer> : ScriptableObject { }
}

// Namespaces that the game's files name only in using lines.
namespace Foundation { }
namespace Foundation.Tasks { }
namespace FullInspector.Enums { }
namespace FullInspector.Modules { }
namespace FullSerializer { }
namespace DevionGames.UIWidgets { }
namespace Bini.Utils.Tweening { }
namespace UnityEngine.UI { }
