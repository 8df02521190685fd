/*
 * Sets each listed GameObject active or inactive according to IsActive, in list order, skipping
 * entries whose value is null, then finishes at once.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_GameObject")]
    [Tooltip("Verification is anim plaing")]
    public class MassSetActiveGO : FsmStateAction
    {
        public FsmGameObject[] gameObjects;
        public FsmBool IsActive;
        GameObject go;

        public override void OnEnter()
        {
            foreach (FsmGameObject o in gameObjects)
            {
                if (o.Value != null)
                    o.Value.SetActive(IsActive.Value);
            }
            Finish();
        }


    }

}
