/*
 * Moves the Kletka object so its x and y become whole multiples of 64, truncated toward zero,
 * keeps z, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Transform")]
    public class Monster_Pryatki_ChangePosForAlphaKletka : FsmStateAction
    {
        public FsmGameObject Kletka;

        GameObject go;

        Vector3 pos;

        float x;
        float y;
        float z;

        public override void OnEnter()
        {
            go = Kletka.Value;

            pos = go.transform.position;

            x = pos.x;
            y = pos.y;
            z = pos.z;

            // The int cast truncates before the integer division. x 130.7 gives 2 and then 128,
            // and x -70 gives -1 and then -64.
            x = (int)x / 64;
            x *= 64;
            y = (int)y / 64;
            y *= 64;

            pos = new Vector3(x, y, z);

            go.transform.position = pos;

            Finish();
        }


    }

}
