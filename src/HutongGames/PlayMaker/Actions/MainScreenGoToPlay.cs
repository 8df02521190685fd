/*
 * Finds the child of goWithMonsters whose monster lies nearest to zeroPositionMonster in the XY
 * plane. It reads that monster's number from its name, stores the number in neededNumber, and
 * stores in storePaint whether the matching "_NUM" object is inactive.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Level")]
    public class MainScreenGoToPlay : FsmStateAction
    {
        public FsmOwnerDefault goWithMonsters;

        public FsmInt neededNumber;

        public FsmVector3 zeroPositionMonster;

        public FsmBool storePaint;

        GameObject go;

        public override void OnEnter()
        {
            
            go = Fsm.GetOwnerDefaultTarget(goWithMonsters);
            float rasst = 99999;
            int resultInt = 1;
            // Children 0 and childCount-1 are never examined, and resultInt stays 1 when fewer
            // than three children exist.
            for (int i = 1; i < go.transform.childCount - 1; i++)
            {
                // Each candidate is reached by a fixed child path, so every examined child needs
                // that nesting or GetChild throws.
                Transform monster = go.transform.GetChild(i).GetChild(0).GetChild(4).GetChild(0);
                Vector3 tempDalta = zeroPositionMonster.Value - monster.position;
                tempDalta.z = 0;
                if(tempDalta.magnitude < rasst)
                {
                    rasst = tempDalta.magnitude;

                    // A name like "7..." gives 7, and "10..." gives 1 and then 10. The first
                    // character must be a digit or int.Parse throws.
                    int testInt = int.Parse(string.Empty + monster.name[0]);

                    if(testInt == 1 && monster.name[1] == '0')
                    {
                        testInt = 10;
                    }

                    resultInt = testInt;
              
                        // storePaint is rewritten with each nearer monster, so its final value
                        // belongs to the chosen number.
                        storePaint.Value = !go.FindChild(string.Empty + resultInt + "_NUM").activeSelf;
                }
            }

            neededNumber.Value = resultInt;

            Finish();

        }

    }
}
