/*
 * Moves a hand object along the paint paths of a ContourDrawable as an idle hint, optionally
 * driving an emulated mouse so the hint actually paints. SetDrawable validates and caches the
 * drawable's path data. Update then decides each frame whether the hand should appear or hide,
 * based on the wait periods and the drawable's last press time. While visible, the hand advances
 * by a distance per frame through the waypoints from CurrentWaypoint/SelectNextWaypoint.
 * FindNearestPath picks the next unused path when one is finished, and the hand fades out and in
 * across long jumps. Start and iteration transitions are announced through Broadcast to Messenger
 * and, optionally, PlayMaker.
 */
using UnityEngine;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using Beldero.Utils;

public class DrawableHintAnimator : Beldero.Utils.MonoBehaviourSingleton<DrawableHintAnimator>
{
    /// <summary>
    /// Seconds the hand holds at the first waypoint of the first path when UseFade is off, applied
    /// through time_to_unpause.
    /// </summary>
    public float painting_pause = 0.25f;
    
    public float wait_initial = 5.0f;
    public float wait_usual   = 10.0f;
    /// <summary>
    /// Gets wait_initial on the first renderer init (and on every SetDrawable when
    /// wait_intial_only_once is false), and wait_usual after a run ends or after a user press on
    /// the first drawable.
    /// </summary>
    private float wait_period; // equals to wait_intial or wait_usual
    public bool wait_intial_only_once = true;

    public float attraction_max = 0.5f;
    public float attraction     = 10.0f;
    public float speed          = 0.5f;

    public bool DriveMouse     = false;
    public bool DontHide       = false;
    public bool AlwaysHide     = false;
    public bool HideZone       = false;
    /// <summary>
    /// Rounded before use: a result above 0 reacts to presses from the start. A result of exactly 0
    /// ignores presses until a run that drew at least one path (see Restart). Negative values, e.g.
    /// -1, never react.
    /// </summary>
    public float ReactToUser   = 1.0f;
    private bool react_to_user = true;

    public bool ForceAppear    = false;
    public bool ForceDisappear = false;
    
    public bool OnTopOfEverything = true;
    public bool UseFade = true;
    public float FadeTime = 0.3f;
    public float FadeDistance = 20.0f;
    /// <summary>
    /// 0 means normal movement; any other value means a fade cycle that began at fade_time_start is
    /// running in Update.
    /// </summary>
    private int fade_direction = 0;
    private float fade_time_start;
    
    /// <summary>
    /// Screen fractions: the default (0.5, -0.05) is horizontally centred and 5% of the screen
    /// height below the bottom edge.
    /// </summary>
    public Vector2 initial_pos = new Vector2(0.5f, -0.05f);
    Vector3 AbsInitialPos {
        get {
            Vector3 screen_pos = new Vector3(initial_pos.x*Screen.width, initial_pos.y*Screen.height);
            Vector3 world_point = Camera.main.ScreenToWorldPoint(screen_pos);
            // Uses the drawable's depth so movement toward waypoints stays in its plane; needs
            // drawable_tfm to be set.
            world_point.z = drawable_tfm.position.z;
            return world_point;
        }
    }

    ContourDrawable drawable = null;
    Transform       drawable_tfm;
    Rect            drawable_rect;
    List<PaintPath> paint_paths = null;

    /// <summary>
    /// Parallel to paint_paths; a path is marked when chosen by FindNearestPath and all marks are
    /// cleared on Restart.
    /// </summary>
    bool[] used_paths;
    int current_path_id = -1;
    int path_counter = 0;

    /// <summary>
    /// These three feed WrappedPointID: start index, steps taken along the current path, and
    /// walking direction (+1 or -1).
    /// </summary>
    int point_id_offset = 0;
    int point_counter = 0;
    int point_direction = 1;

    /// <summary>
    /// Counts SetDrawable calls; once above 1, a user press stops the hint instead of just
    /// switching to wait_usual. drawables_counter counts Restart calls.
    /// </summary>
    int drawable_counter = 0;
    Renderer hand_renderer = null;
    int drawables_counter = 0;
    bool hand_is_hidden = false;

    public bool UsePlaymakerEvent;
    public string PlaymakerEventSetDrawable = "SetDrawable";
    public string PlaymakerEventIterationStart = "IterationStart";
    public string PlaymakerEventIterationEnd = "IterationEnd";

    /// <summary>
    /// Read by the fade logic: with no previous waypoint the fade-out is fully transparent, and
    /// with no next one the fade-in is too.
    /// </summary>
    bool has_prev_waypoint = false;
    bool has_next_waypoint = false;

    /// <summary>
    /// Called with a new drawable or null; the parameter shadows the field, hence this.drawable.
    /// </summary>
    public void SetDrawable(ContourDrawable drawable) {
        react_to_user = (Mathf.RoundToInt(ReactToUser) > 0);
        
        if (!wait_intial_only_once) {
            wait_period = wait_initial;
        }
        
        drawable_counter++;
        InitHandRenderer();
        HideHand();

        // Cleared before Broadcast, so SetDrawable listeners always receive a null GameObject.
        this.drawable = null;
        drawable_tfm = null;
        paint_paths = null;
        used_paths = null;
        Broadcast("SetDrawable");
        
        // Any missing link leaves drawable null, so Update calls Stop every frame until a usable
        // drawable arrives.
        if (drawable == null)
            return;
        if (!drawable.ShowHintAnimation)
            return;
        var ci = drawable.deriv_info;
        if (ci == null)
            return;
        var meta = ci.Metadata;
        if (meta == null)
            return;
        var paths = meta.PaintPaths;
        if (paths == null)
            return;
        if (paths.Count == 0)
            return;
        
        this.drawable = drawable;
        drawable_tfm = drawable.transform;
        drawable_rect = drawable.DrawingZoneFullRect;
        paint_paths = paths;
        used_paths = new bool[paths.Count];

        // Starts the wait clock now, so the first hint appears wait_period after assignment unless
        // a press is later.
        time_since_hint = Time.time;
        is_paused = 0;
    }

    /// <summary>
    /// Chooses the next unused path and its starting point relative to the hand. It sets
    /// current_path_id to -1 when none remain, which ends the run in SelectNextWaypoint.
    /// </summary>
    void FindNearestPath() {
        float best_dist = float.PositiveInfinity;
        int best_path_id = -1;
        int best_point_id = 0;

        // get current hand pos
        var p0 = drawable_tfm.worldToLocalMatrix.MultiplyPoint3x4(transform.position).To2D();
        // Path points are stored in 0..1 coordinates of drawable_rect, so the hand position is
        // normalised the same way before comparing distances.
        p0 = (p0 - drawable_rect.min()).Div(drawable_rect.size());

        // Ordered mode takes the first unused entry of PaintPath_Indices regardless of distance.
        // Entries are 1-based and their sign gives the walking direction, e.g. -3 means path 2
        // walked backwards.
        if (drawable.PaintPath_HasOrder) {
            foreach (var index in drawable.PaintPath_Indices()) {
                int new_id = Mathf.Abs(index) - 1;
                if (used_paths[new_id])
                    continue;
                int sign = System.Math.Sign(index);
                FindClosestPoint(new_id, sign, p0, ref best_dist, ref best_path_id, ref best_point_id);
                // Only one candidate is evaluated in ordered mode.
                break;
            }
        } else {
            for (int i = 0; i < paint_paths.Count; i++) {
                if (used_paths[i])
                    continue;
                FindClosestPoint(i, 0, p0, ref best_dist, ref best_path_id, ref best_point_id);
            }
        }

        current_path_id = best_path_id;
        point_id_offset = best_point_id;
        point_counter = 0;
        if (current_path_id >= 0) {
            used_paths[current_path_id] = true;
            path_counter++;
        }
    }

    /// <summary>
    /// Compares squared distances from p0 and updates the ref best values, writing point_direction
    /// only when a candidate wins, so it always matches the final best. sign is 0 for unordered
    /// search, ±1 for forced direction.
    /// </summary>
    void FindClosestPoint(int i, int sign,
                          Vector2 p0,
                          ref float best_dist, ref int best_path_id, ref int best_point_id)
    {
        var path = paint_paths[i];
        // Looped paths may start at any point; the nearest one wins and direction is sign, or +1
        // when unordered.
        if (path.looped) {
            for (int j = 0; j < path.Points.Count; j++) {
                var p1 = path.Points[j];
                var dist = (p1 - p0).sqrMagnitude;
                if (dist < best_dist) {
                    best_dist = dist;
                    best_path_id = i;
                    best_point_id = j;
                    point_direction = (sign == 0) ? 1 : sign;
                }
            }
        } else {
            // With a forced direction an open path must start at its matching end, so the result
            // is assigned without comparison.
            if (sign < 0) {
                int j = path.Points.Count - 1;
                var p1 = path.Points[j];
                var dist = (p1 - p0).sqrMagnitude;
                best_dist = dist;
                best_path_id = i;
                best_point_id = j;
                point_direction = -1;
            } else if (sign > 0) {
                int j = 0;
                var p1 = path.Points[j];
                var dist = (p1 - p0).sqrMagnitude;
                best_dist = dist;
                best_path_id = i;
                best_point_id = j;
                point_direction = 1;
            } else {
                {
                    // Unordered open paths can start at either end; the end chosen fixes the
                    // direction so the walk covers the whole path.
                    int j = 0;
                    var p1 = path.Points[j];
                    var dist = (p1 - p0).sqrMagnitude;
                    if (dist < best_dist) {
                        best_dist = dist;
                        best_path_id = i;
                        best_point_id = j;
                        point_direction = 1;
                    }
                }
                {
                    int j = path.Points.Count - 1;
                    var p1 = path.Points[j];
                    var dist = (p1 - p0).sqrMagnitude;
                    if (dist < best_dist) {
                        best_dist = dist;
                        best_path_id = i;
                        best_point_id = j;
                        point_direction = -1;
                    }
                }
            }
        }
    }

    void InitHandRenderer() {
        // True when a renderer was already cached, so the block below runs only while
        // hand_renderer was null on entry.
        bool new_renderer = hand_renderer != null;
        hand_renderer = GetComponentInChildren<Renderer>();
        if (OnTopOfEverything) {
            // Renders after materials with lower queue values.
            hand_renderer.material.renderQueue = 5002;
        }
        
        fade_direction = 0;
        
        if (!new_renderer) {
            HideHand(force: true);
            wait_period = wait_initial;

            if (HideZone) {
                // Replaces the shared drawing-zone material with a copy whose three colours have
                // zero alpha, making the zone invisible.
                var mat = Beldero.Utils.ObjectUtils.CopyMaterial(Beldero.Utils.MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance.DrawingZoneMaterial).MarkGC();
                {
                    var colorG = mat.GetColor("_ColorG");
                    var colorB = mat.GetColor("_ColorB");
                    var colorA = mat.GetColor("_ColorA");
                    mat.SetColor("_ColorG", colorG.SetA(0.0f));
                    mat.SetColor("_ColorB", colorB.SetA(0.0f));
                    mat.SetColor("_ColorA", colorA.SetA(0.0f));
                }
                Beldero.Utils.MonoBehaviourSingleton<ContourAnalyzisSettings>.Instance.DrawingZoneMaterial = mat;
            }
        }
    }

    void Start() {
        InitHandRenderer();
    }

    /// <summary>
    /// Returns the world position of the current waypoint. With no path left it returns the start
    /// position so the hand travels back off screen.
    /// </summary>
    Vector3 CurrentWaypoint(Matrix4x4 m) {
        if (current_path_id < 0) {
            // Clearing drawable here makes the next Update call Stop.
            if (DriveMouse && DontHide) {
                drawable = null;
            }
            
            // Without fading, a pending pause (state 1) is turned into a timed hold before the
            // hand returns.
            if (!UseFade) {
                if (is_paused == 1) {
                    time_to_unpause = Time.time + painting_pause;
                }
                is_paused = 2;
            }
            
            return AbsInitialPos;
        }

        var path = paint_paths[current_path_id];
        var p0 = path.Points[WrappedPointID(path)];
        // Converts normalised path coordinates to drawable-local and then to world space with m.
        var world_point = (p0.Mul(drawable_rect.size()) + drawable_rect.min()).To3D();
        world_point = m.MultiplyPoint3x4(world_point);
        return world_point;
    }

    /// <summary>
    /// Maps point_counter to an index from point_id_offset in point_direction, wrapping around.
    /// Example: 5 points, offset 3, counter 2, direction -1 gives 3-2=1; counter 4, direction +1
    /// gives 7%5=2.
    /// </summary>
    int WrappedPointID(PaintPath path = null) {
        if (path == null) {
            path = paint_paths[current_path_id];
        }
        int effective_point_id = point_counter % path.Points.Count;
        if (point_direction < 0) {
            effective_point_id = -effective_point_id;
        }
        effective_point_id = point_id_offset + effective_point_id;
        if (effective_point_id < 0) {
            effective_point_id += path.Points.Count;
        }
        effective_point_id = effective_point_id % path.Points.Count;
        return effective_point_id;
    }

    /// <summary>
    /// Called when the hand reaches a waypoint. It advances along the path, switches to the nearest
    /// unused path at the end, and returns false once no path remains.
    /// </summary>
    bool SelectNextWaypoint() {
        if (current_path_id < 0) {
            HideHand();
            wait_period = wait_usual;
            if (DriveMouse) {
                drawable = null;
            }
            has_next_waypoint = false;
            return false;
        }
        
        // Without fading, the hand pauses after reaching the first point of the first path, before
        // drawing starts.
        if (!UseFade && path_counter <= 1 && point_counter == 0) {
            time_to_unpause = Time.time + painting_pause;
            is_paused = 1;
        }

        var path = paint_paths[current_path_id];
        // Capped so that reaching Count triggers FindNearestPath, which resets point_counter to 0;
        // each point is visited once per path.
        point_counter = Mathf.Min(point_counter + 1, path.Points.Count);
        if (point_counter == path.Points.Count) {
            FindNearestPath();
        }

        has_prev_waypoint = true;
        has_next_waypoint = (current_path_id >= 0);

        return current_path_id >= 0;
    }

    /// <summary>
    /// Begins a new hint run: clears path usage, places the hand, picks the first path and shows
    /// the hand.
    /// </summary>
    void Restart() {
        // path_counter still holds the previous run's count here, before it is reset below.
        if (path_counter > 0) {
            if (Mathf.RoundToInt(ReactToUser) == 0) {
                react_to_user = true;
            }
        }
        
        drawables_counter += 1;
        
        for (int i = 0; i < used_paths.Length; i++) {
            used_paths[i] = false;
        }
        path_counter = 0;

        // On repeated runs with a driven, never-hidden hand, the hand continues from where it is
        // instead of jumping back.
        if (drawables_counter > 1 && DriveMouse && DontHide) {
            // do not change initial position
        } else {
            transform.position = AbsInitialPos;
        }

        FindNearestPath();
        
        InitHandRenderer();
        ShowHand();
        is_paused = 0;

        has_prev_waypoint = false;
        has_next_waypoint = true;
    }

    void Stop() {
        drawable = null;
        HideHand();
        
        has_prev_waypoint = false;
        has_next_waypoint = false;
    }

    /// <summary>
    /// With DontHide the renderer stays enabled, but the logic still treats the hand as hidden;
    /// force overrides DontHide.
    /// </summary>
    void HideHand(bool force = false) {
        if (!DontHide || force) {
            hand_renderer.enabled = false;
        }
        hand_is_hidden = true;
    }

    /// <summary>
    /// With AlwaysHide the renderer stays disabled, but the hand counts as visible; force overrides
    /// AlwaysHide.
    /// </summary>
    void ShowHand(bool force = false) {
        if (!AlwaysHide || force) {
            hand_renderer.enabled = true;
        }
        hand_is_hidden = false;
    }
    
    void Broadcast(string evt_name) {
        // Messenger events are named with a DrawableHintAnimator_ prefix and sent only when that
        // name is registered, carrying the drawable's GameObject or null.
        if (Messenger.eventTable.ContainsKey("DrawableHintAnimator_"+evt_name)) {
            Messenger.Broadcast<GameObject>("DrawableHintAnimator_"+evt_name, drawable != null ? drawable.gameObject : null);
        }
        if (UsePlaymakerEvent) {
            if (evt_name == "SetDrawable") {
                PlayMakerFSM.BroadcastEvent(PlaymakerEventSetDrawable);
            }
            if (evt_name == "IterationStart") {
                PlayMakerFSM.BroadcastEvent(PlaymakerEventIterationStart);
            }
            if (evt_name == "IterationEnd") {
                PlayMakerFSM.BroadcastEvent(PlaymakerEventIterationEnd);
            }
        }
    }

    /// <summary>
    /// time_since_hint holds the last time the hand was visible; time_to_unpause blocks movement
    /// until reached; is_paused is 0, 1 (pause requested) or 2 (holding).
    /// </summary>
    float time_since_hint = 0;
    float time_to_unpause = 0;
    int is_paused = 0;

    void Update() {
        if (drawable == null) {
            if (DriveMouse) {
                Beldero.Utils.MonoBehaviourSingleton<MouseEmulator>.Instance.SetButton(0, false);
            }
            Stop();
            return;
        }

        // Disabled drawing ends any hint.
        var tuts = drawable.DrawingEnabled;
        if (!tuts) {
            Stop();
            return;
        }

        if (ForceAppear) {
            drawable.TimeSinceMousePress = -1;
        }

        float time_since_press = drawable.TimeSinceMousePress;
        if (DriveMouse) {
            // ignore user's mouse
            Beldero.Utils.MonoBehaviourSingleton<MouseEmulator>.Instance.UserInput = false;
            time_since_press = -1;
        }
        
        if (!react_to_user) {
            time_since_press = -1;
        }

        // time_since_press is -1 when presses are ignored, so these checks do nothing then.
        if (drawable_counter > 1) {
            if (time_since_press > 0) {
                Stop();
                return;
            }
        } else {
            if (time_since_press > 0) {
                wait_period = wait_usual;
            }
        }

        // Hidden: the hand reappears wait_period after the later of the last visible time and the
        // last press.
        if (hand_is_hidden) {
            var min_time = Mathf.Max(time_since_hint, time_since_press);
            var target_time = min_time + wait_period;
            if (ForceAppear || Time.time > target_time) {
                // Time to repaint
                Restart();
                Broadcast("IterationStart");
            } else {
                return;
            }
        } else {
            // Visible: keeps the last-visible time current so the next wait is measured from when
            // the hand disappears.
            time_since_hint = Time.time;

            var target_time = time_since_press + wait_period;
            // Hides while Time.time is at most the press value plus wait_period. When the press
            // value is -1, this holds only while Time.time <= wait_period - 1.
            if (ForceDisappear || Time.time <= target_time) {
                // Time to disappear
                HideHand();
                Broadcast("IterationEnd");
                return;
            }
        }

        var should_draw = false;
        
        bool is_finished = false;

        // Movement is skipped during a pause, but mouse output below still runs.
        if (Time.time >= time_to_unpause) {
            var x0 = Camera.main.ScreenToWorldPoint(Vector3.zero);
            var x1 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0.0f));
            var y1 = Camera.main.ScreenToWorldPoint(new Vector3(0.0f,Screen.height));
            Vector3 deltaX = (x1-x0);
            Vector3 deltaY = (y1-x0);
        
            float curr_time = Time.time;
            float dt = Time.deltaTime;
            var min_delta = Mathf.Min(deltaX.magnitude, deltaY.magnitude);
            // Distance per frame is speed times the smaller world-space screen side. Example: a
            // 5.6-unit screen height, speed 0.5 and dt 0.02 give 0.056 units.
            var dist = min_delta * speed * dt;
            float want_dist = dist;

            var pos1 = transform.position;
            var m = drawable_tfm.localToWorldMatrix;
            // Spends the frame's distance across as many waypoints as it reaches, so fast hands do
            // not lag one waypoint per frame.
            while (want_dist > 0) {
                var pos2 = CurrentWaypoint(m);
                pos1.z = pos2.z;
                var diff = pos2 - pos1;
                var have_dist = diff.magnitude;
                
                if (UseFade) {
                    if (fade_direction != 0) {
                        var fade_f = (curr_time - fade_time_start)/FadeTime;
                        
                        var mat = hand_renderer.material;
                        // fade_f runs 0..1 for fade-out at the old spot, 1..2 for fade-in at the
                        // target, and above 2 when done.
                        if (fade_f < 1.0f) {
                            // fade-out in progress
                            if (has_prev_waypoint) {
                                mat.color = mat.color.SetA(1.0f-fade_f);
                            } else {
                                mat.color = mat.color.SetA(0.0f);
                            }
                            break;
                        } else if (fade_f < 2.0f) {
                            // fade-in in progress
                            pos1 = pos2;
                            // The hand has already jumped to the target; alpha rises from 0 to 1.
                            if (has_next_waypoint) {
                                mat.color = mat.color.SetA(fade_f-1.0f);
                            } else {
                                mat.color = mat.color.SetA(0.0f);
                            }
                            break;
                        } else {
                            // Converts fade overshoot back into movement. Example: FadeTime 0.3,
                            // fade_f 2.1 gives 0.03 s left; with dt 0.02, distances scale by 1.5.
                            pos1 = pos2;
                            var _rest_time = (fade_f-2.0f)*FadeTime;
                            var fix = _rest_time/dt;
                            {
                                dist *= fix;
                                want_dist *= fix;
                            }
                            dt = _rest_time;
                            fade_direction = 0;
                            continue;
                        }
                    } else {
                        // A long jump starts a fade instead of moving. dt becomes the unspent
                        // share of the frame, and the start is backdated by it so the fade uses
                        // that time at once.
                        if (have_dist > FadeDistance) {
                            dt *= want_dist/dist;
                            fade_time_start = curr_time - dt;
                            dist = want_dist;
                            fade_direction = -1;
                            continue;
                        }
                    }
                }
                
                // Reaching a waypoint counts as drawing, so the emulated button is pressed on
                // frames where at least one waypoint was reached.
                if (have_dist <= want_dist) {
                    should_draw = true;
                    pos1 = pos2;
                    want_dist -= have_dist;
                    
                    if (!SelectNextWaypoint()) {
                        want_dist = 0;
                        is_finished = true;
                    }
                } else {
                    // Moves only part of the way toward the waypoint when the remaining distance
                    // runs out.
                    pos1 += diff * (want_dist / have_dist);
                    want_dist = 0;
                }
            }
            
            transform.position = pos1;
        }
        
        if (is_finished) {
            Broadcast("IterationEnd");
        }

        // The emulated mouse follows the hand and presses its button only while drawing.
        if (DriveMouse) {
            Beldero.Utils.MonoBehaviourSingleton<MouseEmulator>.Instance.SetPos(transform.position);
            Beldero.Utils.MonoBehaviourSingleton<MouseEmulator>.Instance.SetButton(0, should_draw);
        }
        // When not driving, the emulated pointer follows the hand only while the real mouse
        // buttons are up.
        if (!DriveMouse && !InputMT.GetMouseButton(0) && !InputMT.GetMouseButton(1)) {
            Beldero.Utils.MonoBehaviourSingleton<MouseEmulator>.Instance.SetPos(transform.position);
        }
    }
}
