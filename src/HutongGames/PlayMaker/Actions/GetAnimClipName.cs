/*
 * Copies the string in animName into Store when the state starts and finishes in the same frame.
 */
using System;
using UnityEngine;
using DevionGames.UIWidgets;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Animation")]
    [Tooltip("Not Work With -1 Speed!!!")]
    public class GetAnimClipName : FsmStateAction
    {
        [RequiredField]
        [Tooltip("Game Object to play the animation on.")]
        public FsmOwnerDefault gameObject;
        
        [UIHint(UIHint.Animation)]
        [Tooltip("The name of the animation to play.")]
        public FsmString animName;

        public FsmString Store;
       
        // Code that runs on entering the state.
        public override void OnEnter()
        {
            // The name is copied as given; no animation is looked up, checked or played.
            Store.Value = animName.Value;

            Finish();

        }

    }
}
