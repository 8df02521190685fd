/*
 * Plays a spoken number for the owner. The character at numStartIndex in its name selects a clip
 * from Resources, which is played at the main camera's position.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Audio")]
    public class Monsters_AudioNumClick : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmInt numStartIndex = 1;
        public FsmString language;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(owner);

            string aFilename = string.Empty + go.name [numStartIndex.Value]; //Храним в Audio маска позиции в слове с которого начинается число-имя объекта
            // A '1' followed by '0' selects "10", so the name must extend one past the index in
            // that case.
            if (aFilename == "1" && go.name [numStartIndex.Value + 1] == '0') {
                aFilename = "10";
            }
            
            // With language "en" and the digit 7, the path is Sounds/_NumberSounds/en/NUMBER_7.
            aFilename = "Sounds/_NumberSounds/"+language.Value+"/NUMBER_" + aFilename ;


            AudioClip clip = Resources.Load(aFilename) as AudioClip;
            // A missing resource yields null and is skipped without sound.
            if (clip)
            {
                AudioSource.PlayClipAtPoint(clip, Camera.main.transform.position);
            }

            Finish();

        }
    }
}
