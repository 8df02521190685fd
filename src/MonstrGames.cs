/*
 * Runs a tap-and-catch game on a MonoBehaviour: each frame Update advances its own clock and runs
 * a generate, move, destroy, touch cycle on clones falling under Fall_ROOT. Clones are copies of
 * RootSource children, by default the one chosen by CatchNum, sometimes swapped for a random other
 * child. Each clone's random drift parameters live in Objs, keyed by the clone. A tapped clone
 * leaves Objs and moves under Tap_ROOT, whose last child follows the pointer while the button is
 * held. Clip helpers play animations through ScenarioUtils and keep the last one in LastAnim;
 * scenario variables are read and written as strings in ScenarioPlayer.global_vars.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
 
using HutongGames.PlayMaker;
using Bini.Utils;
using Bini.Utils.Tweening;
 
using System;
 
public class MonstrGames : MonoBehaviour
{
 
  #region Test Game
  public GameObject Pers; //Pers: ROOT_size_wight_calibrated 
  public GameObject TapPersObj;
  public string[] ClipsTapPers;
  public string ClipMoveUsual;
  public string ClipMoveSuper;
  public float SpeedToMoveUsual;
  public float SpeedToMoveSuper;
  private float SpeedToMove;
  public float DistToMove;
  public GameObject PersHEAD; //PersHEAD: Head_ROOT_size_calibrated
  public GameObject TapHEADObj;
  public string[] ClipsTapHEAD;
  public string[] ClipsFonHEAD;
 
  public GameObject[] TapObjs;
  public string[] TapClips;
  private GameObject[] ObjsWhereClip;
 
  private float myTime;
  private float TimeFonClip;
  private string ClipMove;
  private float TimeToPlayClip;
  private float TimeToMove = -1f;
  private bool StopMove = true;
  private int PrevNumClipTapPers = -1;
  private int PrevNumClipTapHEAD = -1;
  private int PrevNumClipFonHEAD = -1;
  #endregion
 
  #region Ver 2
  public int Game = 1;
  private string VarEndPlay = "[EndPlay]"; //Var == 1- game is end
  private string VarTimeToPlay = "[TimeToPlay]";
  private string VarcomHEAD = "[comHEAD]";
 
  /// <summary>
  /// Most recent clip handle from PlayWithSound; ifAnyClip polls it, and StartClip checks which
  /// animation component its object uses.
  /// </summary>
  private AnimBasic LastAnim;
  #endregion
 
  #region game04
  /// <summary>
  /// World-space rectangle seen by the camera, set once by ScreenVars in Start; ObjsDestroyer
  /// compares clones against its bottom edge.
  /// </summary>
  Rect screen;
  Vector3 CamPos;
  public GameObject RootSource;
 
  private GameObject RootFall;
 
  /// <summary>
  /// Value of myTime after which the next clone may spawn; it starts at 0, so spawning begins on
  /// the first frame.
  /// </summary>
  float TimeGen;
  /// <summary>
  /// Half-width of the random horizontal offset from Fall_ROOT's x at which clones appear.
  /// </summary>
  private float BoundXRootFall = 700;
  private float MaxTimeGen = 1.5f;
  private int ObjsAmount = 5;
  private GameObject RootTap;
  /// <summary>
  /// Every child of RootFall needs an entry here, or ObjsMover logs and pauses the editor; entries
  /// are added before parenting and removed on tap or destroy.
  /// </summary>
  Dictionary<GameObject, ObjsData> Objs = new Dictionary<GameObject, ObjsData>();
  /// <summary>
  /// Motion of one clone: SpX and SpY are speeds per 60-fps frame, faza is a phase in radians and
  /// period multiplies myTime inside the sine.
  /// </summary>
  class ObjsData
  {
    public ObjsData(float sx, float sy, float f, float p)
    {
      SpX = sx;
      SpY = sy;
      faza = f;
      period = p;
    }
 
    public float SpX;
    public float SpY;
    public float faza;
    public float period;
  }
  GameObject RootTheEnd;
 
  float SpBounce;
  #endregion
 
  private Transform Target;
  private Rect ps1;
  private Rect ps2;
  public GameObject prob1;
  public GameObject prob2;
 
  /// <summary>
  /// A missing name logs and yields 0; a stored string that is not an integer makes Convert.ToInt32
  /// throw FormatException.
  /// </summary>
  private int GetValue(string NameVar)
  {
    if (!ScenarioPlayer.global_vars.ContainsKey(NameVar))
    {
      UnityEngine.Debug.LogError(NameVar + " is not found");
      return 0;
    }
    int Value = Convert.ToInt32(ScenarioPlayer.global_vars[NameVar]);
    return Value;
  }
 
  /// <summary>
  /// A missing name is logged but still written, which creates the key.
  /// </summary>
  private void SetValue(string NameVar, int VarValue)
  {
    if (!ScenarioPlayer.global_vars.ContainsKey(NameVar))
    {
      UnityEngine.Debug.LogError(NameVar + "is not found");
    }
    ScenarioPlayer.global_vars[NameVar] = Convert.ToString(VarValue);
  }
 
  private void SetValue(string NameVar, string VarValue)
  {
    if (!ScenarioPlayer.global_vars.ContainsKey(NameVar))
    {
      UnityEngine.Debug.LogError(NameVar + "is not found");
    }
    ScenarioPlayer.global_vars[NameVar] = Convert.ToString(VarValue);
    UnityEngine.Debug.Log("!!! " + VarValue + "  " + Convert.ToString(VarValue));
  }
 
  public int CatchNum = 4;
 
  /// <summary>
  /// When the previous clip object uses only an Animator and the new one uses legacy Animation, the
  /// old Animator is disabled first; other combinations leave it enabled.
  /// </summary>
  private void StartClip(GameObject Obj, string ClipName, float Speed)
  {
    if (LastAnim != null && AnimationOrAnimator(LastAnim.gameObject) == false && AnimationOrAnimator(Obj) == true)
    {
      Animator oldAnimator = LastAnim.gameObject.GetComponent<Animator>();
      oldAnimator.enabled = false;
    }
    LastAnim = ScenarioUtils.PlayWithSound(Obj, ClipName, Speed);
  }

  /// <summary>
  /// False before any clip has been played.
  /// </summary>
  private bool ifAnyClip()
  {
    if (LastAnim == null) { return false; }
 
    if (LastAnim.isPlaying)
    {
      return true;
    }
 
    return false;
  }
 
  /// <summary>
  /// Does not interrupt a playing clip; the return value tells the caller whether the clip started.
  /// </summary>
  private bool StartClipIf(GameObject Obj, string ClipName, float Speed)
  {
    if (ifAnyClip()) { return false; }
    StartClip(Obj, ClipName, Speed);
    return true;
  }
 
  private bool ifTap(GameObject Obj)
  {
    return (ObjectUtils.DetectSpriteCollision(Obj.transform, -1, null));
 
  }
 
  /// <summary>
  /// Rerolls until the index differs from the previous one, unless there is only one clip. The
  /// speed is random in 0.85–1.2. PrevNumClipTap changes only when a clip really starts, so a
  /// refused start keeps the old value.
  /// </summary>
  private void PlayRandClip(GameObject Obj, string[] ClipsTap, ref int PrevNumClipTap, bool ifCheck = true)
  {
    int NumClip;
    do
    {
      NumClip = UnityEngine.Random.Range(0, ClipsTap.Length);
    } while (NumClip == PrevNumClipTap && ClipsTap.Length > 1);
 
    float Speed = UnityEngine.Random.Range(0.85f, 1.2f);
    if (!ifCheck)
    {
      StartClip(Obj, ClipsTap[NumClip], Speed);
      PrevNumClipTap = NumClip;
    }
    else
      if (StartClipIf(Obj, ClipsTap[NumClip], Speed))
    {
      PrevNumClipTap = NumClip;
    }
  }
 
  /// <summary>
  /// Axis-aligned renderer bounds projected onto XY; an object without a Renderer throws here.
  /// </summary>
  private Rect RendSize(GameObject Obj)
  {
    Bounds B = Obj.GetComponent<Renderer>().bounds;
    Rect bounds = new Rect(B.min.x, B.min.y, B.size.x, B.size.y);
    return bounds;
  }
 
  /// <summary>
  /// Half-height is orthographicSize and half-width is that times the aspect ratio: size 5 at
  /// 1920x1080 gives half-width 8.89, so the rect spans x±8.89 and y±5 around the camera.
  /// </summary>
  private void ScreenVars()
  {
    CamPos = UnityEngine.Camera.main.transform.position;
    float _height = Camera.main.orthographicSize;
    float _width = (float)Screen.width / (float)Screen.height;
    float camWidth = _height * _width;
    screen = new Rect(CamPos.x - camWidth, CamPos.y - _height, camWidth * 2, _height * 2);
    UnityEngine.Debug.LogError((" Xl " + screen.xMin + " Xr " + screen.xMax + " Yd " + screen.yMin + " Yu " + screen.yMax));
  }
  bool prv = true;
  /// <summary>
  /// Inclusive overlap test; rectangles that only share an edge count as colliding.
  /// </summary>
  private bool Collis(Rect r1, Rect r2)
  {
    if (!(
      (r1.xMax < r2.xMin) ||
      (r1.xMin > r2.xMax) ||
      (r1.yMax < r2.yMin) ||
      (r1.yMin > r2.yMax)))
    {
      return true;
    }
    return false;
  }
 
  /// <summary>
  /// Depth-first search returning on the first hit; nodes without a Renderer are skipped, but their
  /// children are still checked.
  /// </summary>
  bool CollChilds(GameObject Obj, Transform Root)
  {
    if (Root.gameObject.GetComponent<Renderer>() != null)
    {
      if (Collis(RendSize(Obj), RendSize(Root.gameObject)))
      {
        return true;
      }
    }
 
    foreach (Transform child in Root)
    {
      if (child != null)
      {
        bool Ret;
        Ret = CollChilds(Obj, child);
        if (Ret) return true;
      }
    }
    return false;
  }
 
  /// <summary>
  /// Linear remap from [minv,maxv] to [minb,maxb]: CatchNum 4 on [1,10] gives 3/9*0.4+0.35 ≈ 0.48;
  /// values outside the range extrapolate.
  /// </summary>
  float GenFloatInBounds(float v, float minv, float maxv, float minb, float maxb)
  {
    return (((v - minv) / (maxv - minv))* (maxb-minb)+minb);
  }
 
  GameObject CatchObj;
  private void ObjsGenerator()
  {
    if (RootFall.transform.childCount < ObjsAmount)
    {
      if (myTime > TimeGen)
      {
        GameObject TapObj = CatchObj;
        // The swap applies only when at least two clones are already falling.
        if (UnityEngine.Random.Range(0f, 1f) < GenFloatInBounds(CatchNum, 1, 10, 0.35f, 0.75f))
        {
          if (RootFall.transform.childCount > 1)
          {
            int count = 0;
            // Rand is 1–9 and count is 1-based; when RootSource has fewer than Rand children,
            // TapObj stays CatchObj.
            int Rand = UnityEngine.Random.Range(1, 10);
            foreach (Transform Obj in RootSource.transform)
            {
              if (++count == Rand)
              {
                TapObj = Obj.gameObject;
              }
            }
          }
        }
 
        GameObject CloneObj = (GameObject)Instantiate(TapObj);
        // Copying the name keeps the clone free of Unity's "(Clone)" suffix.
        CloneObj.name = TapObj.name;
        Vector3 ObjPos = CloneObj.transform.position;
        Vector3 Pos = RootFall.transform.position;
        ObjPos = Pos;
        ObjPos.x += UnityEngine.Random.Range(-BoundXRootFall, BoundXRootFall);
        CloneObj.transform.position = ObjPos;
        // A clone overlapping any falling one is destroyed without advancing TimeGen, so spawning
        // retries next frame.
        bool Col = false;
        foreach (Transform Obj in RootFall.transform)
        {
          if (Collis(RendSize(Obj.gameObject), RendSize(CloneObj)))
          {
            Col = true;
          }
        }
        if (!Col)
        {
          // The next spawn waits a random 0.375–1.5 s.
          TimeGen = myTime + UnityEngine.Random.Range(MaxTimeGen / 4f, MaxTimeGen);
          ObjsData Px = new ObjsData(
            UnityEngine.Random.Range(0.0f, 4.0f), //SpX
            UnityEngine.Random.Range(5.0f, 12.0f), //SpY
            UnityEngine.Random.Range(0f, (float)Math.PI * 2), //faza
            UnityEngine.Random.Range(2.0f, 5.0f) //period
          );
          Objs.Add(CloneObj, Px);
          // Parented only after the overlap loop, so the clone is never tested against itself.
          CloneObj.transform.parent = RootFall.transform;
        }
        else
        {
          Destroy(CloneObj);
        }
      }
    }
  }
 
  private void ObjsMover()
  {
    foreach (Transform Obj in RootFall.transform)
    {
      var MS = Obj.position;
      if (Objs.ContainsKey(Obj.gameObject))
      {
        ObjsData Px = Objs[Obj.gameObject];
        // The 1+sin factor runs from 0 to 2, so x only moves rightward at 0–2×SpX per frame; with
        // SpX 2 that is 0–4 units per 60-fps frame.
        MS.x = MS.x + Px.SpX * Time.deltaTime * 60 * (1 + 1 * Mathf.Sin(myTime * Px.period + Px.faza));
        MS.y = MS.y - Px.SpY * Time.deltaTime * 60;
      Obj.position = MS;
      }
      else
      {
        UnityEngine.Debug.LogError("NOT KEY " + Obj.name);
        // Debug.Break pauses the editor's play mode.
        UnityEngine.Debug.Break();
      }
    }
  }
 
  /// <summary>
  /// A clone is removed once its top edge drops below the screen's bottom; Destroy is deferred to
  /// frame end, so the loop keeps working.
  /// </summary>
  private void ObjsDestroyer()
  {
    foreach (Transform Obj in RootFall.transform)
    {
      Rect Bnd = RendSize(Obj.gameObject);
      if (Bnd.yMax < screen.yMin)
      {
        Objs.Remove(Obj.gameObject);
        Destroy(Obj.gameObject);
      }
    }
  }
 
  private void ObjsController()
  {
    ObjsGenerator();
    ObjsMover();
    ObjsDestroyer();
    TouchControl();
  }
 
  void TouchControl() // Движение объектов
  {
    if (Input.GetMouseButtonDown(0))
    {
      // ToArray takes a snapshot because reparenting changes RootFall's children during the loop.
      foreach (Transform Obj in RootFall.transform.Cast<Transform>().ToArray())
      {
        if (ifTap(Obj.gameObject))
        {
          Objs.Remove(Obj.gameObject);
          Obj.parent = RootTap.transform;
          Vector3 pp = Obj.position;
          // Lowering z by 40 separates tapped clones in depth from the falling ones.
          pp.z = pp.z - 40;
          Obj.position = pp;
        }
      }
    }
 
    if (Input.GetMouseButton(0))
    {
      // Ray origin gives the world point under the pointer.
      Vector3 MS = UnityEngine.Camera.main.ScreenPointToRay(Input.mousePosition).origin;
      if (RootTap.transform.childCount > 0)
      {
        // Only the most recently tapped clone follows the pointer; tapped clones have no Objs
        // entry, so ObjsMover no longer moves them.
        Transform Obj = RootTap.transform.GetChild(RootTap.transform.childCount - 1);
        Vector3 ObjPos = Obj.position;
        ObjPos.x = MS.x;
        ObjPos.y = MS.y;
        Obj.position = ObjPos;
      }
    }
  }
 
 
  #region Game 1
  #endregion
  #region Start
 
  /// <summary>
  /// True for legacy Animation, or when neither component exists (logged); false only when the
  /// object has an Animator alone.
  /// </summary>
  private bool AnimationOrAnimator(GameObject Obj)
  {
    Animator NorAnim = Obj.GetComponent<Animator>();
    Animation OldAnim = Obj.GetComponent<Animation>();
    if (NorAnim == null && OldAnim == null)
    {
      Debug.LogError(Obj.name + " has no Anim Component!!!");
      return true;
    }
    if (OldAnim != null)
    {
      return true;
    }
    return false;
  }
 
  void Start()
  {
    Application.targetFrameRate = 60;
 
    RootFall = GameObject.Find("Fall_ROOT");
    RootTap = GameObject.Find("Tap_ROOT");
    RootTheEnd = GameObject.Find("TheEnd_ROOT");
 
 
 
 
    int count = 0;
 
    // CatchNum is a 1-based child index; if it exceeds the child count, CatchObj stays null.
    foreach (Transform Obj in RootSource.transform)
    {
 
      if (++count == CatchNum)
      {
        CatchObj = Obj.gameObject;
      }
    }
 
    //В одном из них хранятся TapClips
 
    ScreenVars();
    // Maps each TapClips index to the object that owns the clip.
    ObjsWhereClip = new GameObject[TapClips.Length];
    if (AnimationOrAnimator(Pers))
    {
      foreach (AnimationState State in Pers.GetComponent<Animation>())
      {
        for (int i = 0; i < TapClips.Length; i++)
          if (State.name == TapClips[i])
          {
            ObjsWhereClip[i] = Pers;
          }
      }
    }
    // Checked after Pers, so a clip name found on both objects ends up mapped to PersHEAD.
    if (AnimationOrAnimator(PersHEAD))
    {
      foreach (AnimationState State in PersHEAD.GetComponent<Animation>())
      {
        for (int i = 0; i < TapClips.Length; i++)
          if (State.name == TapClips[i])
          {
            ObjsWhereClip[i] = PersHEAD;
          }
      }
    }
    // For Animator-only objects the owner is chosen by whether the clip name contains "HEAD".
    if (!AnimationOrAnimator(Pers))
    {
      for (int i = 0; i < TapClips.Length; i++)
        if (!TapClips[i].Contains("HEAD"))
        {
          ObjsWhereClip[i] = Pers;
        }
    }
    if (!AnimationOrAnimator(PersHEAD))
    {
      for (int i = 0; i < TapClips.Length; i++)
        if (TapClips[i].Contains("HEAD"))
        {
          ObjsWhereClip[i] = PersHEAD;
        }
    }
 
  }
  #endregion
 
  void Update()
  {
 
    // myTime drives both spawn timing and the sine phase in ObjsMover.
    myTime = myTime + Time.deltaTime;
 
    ObjsController(); // Полет объектов
 
 
 
    if (Game == 1)
    {
      #region Game 1
      #endregion
    }
  }
}
