/*
 * Copies each direct child's local position into its world position, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Transform")]
    public class Monster_Eda_ReBaseFoodBoxes : FsmStateAction
    {
        public FsmOwnerDefault owner;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(owner);
            Transform anims = go.transform;
            
            for (int i = 0; i < anims.childCount; i++)
            {
                Transform anim = anims.GetChild(i);
                // The children's world coordinates become their old offsets from the parent.
                // Nothing moves only when the parent sits at the origin unrotated and unscaled.
                anim.position = anim.localPosition;
            }
            Finish();
        }


    }

}
