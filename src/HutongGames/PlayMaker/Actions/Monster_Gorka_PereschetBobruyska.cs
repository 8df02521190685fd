/*
 * Drives a looping animation on the owner from the negated x position of GOWithBobruyskScript and
 * cycles a ring of number objects. Each update asks dividerka whether pos and lastPos fall in
 * different Length bands. On a crossing it shifts the "BOX_PERS" contents one slot and replaces
 * one with a fresh copy from GOWithAllNums. It then maps pos to a clip time, samples the animation
 * there and keeps pos as lastPos.
 */
using System;
using UnityEngine;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Transform")]
    public class Monster_Gorka_PereschetBobruyska : FsmStateAction
    {
        public FsmOwnerDefault GOWithAnim;
        [UIHint(UIHint.Animation)]
        public FsmString animName;
        public FsmGameObject GOWithBobruyskScript;
        public FsmGameObject GOWithAllNums;
        public FsmBool dontneedtosdwig = false;
        public FsmInt Length;
        public FsmEvent gorkaGo;

        float pos;
        float lastPos;
        Animation anim;
        AnimationState state;
        float time;
        float length;

        GameObject goAnim;
        GameObject goBobr;
        GameObject goNums;

        int num;
        /// <summary>
        /// chs is sized from this count, which is taken once on entry.
        /// </summary>
        int chCount;

        public override void OnEnter()
        {
            goAnim = Fsm.GetOwnerDefaultTarget(GOWithAnim);
            goBobr = GOWithBobruyskScript.Value;
            goNums = GOWithAllNums.Value;
            anim = goAnim.GetComponent<Animation>();
            state = anim[animName.Value];
            length = state.length;
            chCount = goAnim.transform.childCount;
            // Starting lastPos at the current pos stops the first update from seeing a crossing;
            // otherwise lastPos starts at 0.
            if(dontneedtosdwig.Value)
            {
                lastPos = -goBobr.transform.position.x;
            }
            
        }

        public override void OnUpdate()
        {
            pos = -goBobr.transform.position.x;

            // Both positions are shifted down by Length*100 before the band test; with Length 10,
            // pos 5 becomes -995.
            if (dividerka(pos - Length.Value * 100, lastPos - Length.Value * 100, Length.Value))
            {
                GameObject[] chs = new GameObject[chCount];
                for (int i = 0; i < goAnim.transform.childCount; i++)
                {
                    // Each entry is the first child of "BOX_PERS" under one owner child. The slots
                    // stay fixed while these contents move between them.
                    chs[i] = goAnim.transform.GetChild(i).gameObject.FindChild("BOX_PERS").transform.GetChild(0).gameObject;

                }



                // When pos decreases, content i takes slot i+1's parent and rotation, and the last
                // content wraps into slot 0.
                if(pos < lastPos)
                {
                    Transform tempParent = chs[0].transform.parent;
                    Quaternion tempRot = chs[0].transform.rotation;
                    for(int i = 0; i < chCount - 1; i++)
                    {
                        chs[i].transform.parent = chs[i + 1].transform.parent;
                        chs[i].transform.rotation = chs[i + 1].transform.rotation;
                    }
                    chs[chCount - 1].transform.parent = tempParent;
                    chs[chCount - 1].transform.rotation = tempRot;

                    // chs[3] is swapped for a new number, so at least four children are needed.
                    GameObject go = chs[3];
                    Quaternion goRot = go.transform.rotation;
                    Transform goTransform = go.transform.parent;
                    string goName = go.name;
                    int gReplace;

                    // A name with '0' second, such as "10...", gives 9; otherwise the leading
                    // digit minus one, so "3..." gives 2.
                    if (goName[1] == '0')
                        gReplace = 9;
                    else
                        gReplace = int.Parse(string.Empty + goName[0]) - 1;

                    
                    UnityEngine.Object.Destroy(go);
                    // For example, "7..." gives 5+6 = 11 and child 1, and "10..." gives 15 and
                    // child 5.
                    int replace = gReplace + 6;
                    int Replace = replace % 10;



                    // The copy is the first child of the chosen GOWithAllNums child. It gets
                    // gorkaGo on its FSM named "FSM" and then takes the removed object's parent
                    // and rotation.
                    go = UnityEngine.Object.Instantiate(GOWithAllNums.Value.transform.GetChild(Replace).GetChild(0).gameObject);
                    Fsm.SendEventToFsmOnGameObject(go, "FSM", gorkaGo);

                    go.transform.parent = goTransform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.transform.rotation = goRot;

                    go.SetActive(true);

                }
                else
                {
                    // When pos increases or stays the same, content i takes slot i-1's parent and
                    // rotation, and the first content wraps into the last slot.
                    Transform tempParent = chs[chCount - 1].transform.parent;
                    Quaternion tempRot = chs[chCount - 1].transform.rotation;
                    for (int i = chCount - 1; i > 0; i--)
                    {
                        chs[i].transform.parent = chs[i - 1].transform.parent;
                        chs[i].transform.rotation = chs[i - 1].transform.rotation;
                    }
                    chs[0].transform.parent = tempParent;
                    chs[0].transform.rotation = tempRot;

                    GameObject go = chs[0];
                    Quaternion goRot = go.transform.rotation;
                    Transform goTransform = go.transform.parent;
                    string goName = go.name;
                    int gReplace;

                    if (goName[1] == '0')
                        gReplace = 9;
                    else
                        gReplace = int.Parse(string.Empty + goName[0]) - 1;


                    UnityEngine.Object.Destroy(go);
                    // For example, "3..." gives 2+4 = 6 and child 6, and "10..." gives 13 and
                    // child 3.
                    int replace = gReplace + 4;
                    int Replace = replace % 10;



                    go = UnityEngine.Object.Instantiate(GOWithAllNums.Value.transform.GetChild(Replace).GetChild(0).gameObject);
                    Fsm.SendEventToFsmOnGameObject(go, "FSM", gorkaGo);

                    go.transform.parent = goTransform;
                    go.transform.localPosition = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    go.transform.rotation = goRot;

                    go.SetActive(true);
                }

                // Setting transform.parent keeps world position, so every content is reset to its
                // slot's origin and unit scale.
                for (int i = 0; i < chCount; i++)
                {
                    chs[i].transform.localScale = Vector3.one;
                    chs[i].transform.localPosition = Vector3.zero;
                }
                
            }

            // The animation is resampled every frame, whether or not a shift happened.
            pereschetTime();
            setAnimTime();


            lastPos = pos;
        }


        /// <summary>
        /// Counts, for each value, how many steps of l lie between zero and that value going
        /// downward, rounding the threshold at each step. Returns true when the two counts differ.
        /// With l 10, -995 gives 100 and -1001 gives 101, so the result is true. Values at or above
        /// zero count 0, and l must be positive for the loops to end.
        /// </summary>
        bool dividerka(float a, float b, float l) //Истина показывает, произошла ли крутка счетчиков
        {
            float temp = 0;
            int result = 0;
            int result1 = 0;
            while(a < temp)
            {
                result++;
                temp -= l;
                temp = Mathf.Round(temp);
            }

            temp = 0;
            while(b < temp)
            {
                result1++;
                temp -= l;
                temp = Mathf.Round(temp);
            }

            if (result != result1)
                return true;
            else
                return false;
        }


        /// <summary>
        /// Brings pos into one Length period and scales the fraction by the clip length. With
        /// Length 10, a 2 s clip and pos -13, temp is 7, the fraction 0.7 and the time 1.4 s.
        /// </summary>
        void pereschetTime()
        {
            float temp = pos;
            while (temp < 0)
            {
                temp += Length.Value;
            }

            time = temp / Length.Value;
            while (time > 1)
            {
                time -= 1;
            }

            while (time < 0)
            {
                time += 1;
            }

            time *= length;
        }


        /// <summary>
        /// Enabling the state only around Sample poses the object at time without letting the
        /// animation advance by itself.
        /// </summary>
        void setAnimTime()
        {
            state.time = time;
            state.enabled = true;

            anim.Sample();


            state.enabled = false;
        }
    }

}
