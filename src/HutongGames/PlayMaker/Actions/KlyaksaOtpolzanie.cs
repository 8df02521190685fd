/*
 * Moves the owner along the x axis every frame at speed units per second. It sends ArrivedEvent
 * while its x is less than DistanceToVedro past the x of the Vedro object.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Transform")]
    [Tooltip("Verification Correct Number Click")]
    public class KlyaksaOtpolzanie : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject Clicked")]
        public FsmOwnerDefault gameObject;
        [RequiredField]
        [Tooltip("The GameObject Clicked")]
        public FsmFloat speed;
        public FsmFloat DistanceToVedro;
        public FsmEvent ArrivedEvent;
        public FsmGameObject Vedro;
        GameObject go;
        GameObject vedro;
        public override void OnEnter ()
        {
            go = Fsm.GetOwnerDefaultTarget (gameObject);
            vedro = Vedro.Value;
        }

        public override void OnUpdate()
        {
            // A negative speed moves the object left. Multiplying by Time.deltaTime keeps the
            // distance per second the same at any frame rate.
            go.transform.position += new Vector3 (speed.Value * Time.deltaTime, 0, 0);
            // The difference is signed, so an owner that starts left of Vedro passes the test on
            // the first update.
            if (go.transform.position.x - vedro.transform.position.x < DistanceToVedro.Value)
                Fsm.Event (ArrivedEvent);  
        }
    }
}
