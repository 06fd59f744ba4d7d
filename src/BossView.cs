/*
 * Drives a Spine-animated boss that hops between points of a graph built from the splines under
 * its CharacterPaths child, and plays attack, dodge, hit and death animations. The skeleton is
 * stepped by hand: Awake turns off its auto update, and Step, called by the owner each frame with
 * a time delta, advances it and then runs the current state. Jump goes Idle, JumpStart, Jumping,
 * Landing, Idle; Attack goes Idle, AttackStart, Attacking on the SpawnItemNow Spine event, then
 * Idle. Each timed state counts _elapsed up to _timeForState.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Bombe;
using Spine;
using RenroLia.Splines;

public class BossView : MonoBehaviour {

    public enum State {
        Idle,
        JumpStart,
        Jumping,
        AttackStart,
        Attacking,
        Landing,
        Vulnerable,
        Dodge
    }

    /// <summary>
    /// Node of the jump graph: a position and every spline ending there, with isStartPoint[i] true
    /// when this node is the start of splines[i]; the two lists stay aligned by index.
    /// </summary>
    [Serializable]
    public class JumpPoint {
        public Vector3                  point;
        public List<Spline>             splines;
        public List<bool>               isStartPoint;

        public JumpPoint() {
            splines = new List<Spline>();
            isStartPoint = new List<bool>();
        }

        /// <summary>
        /// A spline already listed is skipped, so both lists grow together; a spline whose two ends
        /// merge into one node is listed once, as a start.
        /// </summary>
        public void AddSpline(Spline spline, bool isStartPoint) {
            if (splines.IndexOf(spline) == -1) {
                splines.Add(spline);
                this.isStartPoint.Add(isStartPoint);
            }
        }

        /// <summary>
        /// Returns the far end of each spline: index curveCount when this node is its start, index
        /// 0 when it is its end.
        /// </summary>
        public List<Vector3> GetConnectingPoints() {
            var points = new List<Vector3>();
            for (var i = 0; i < splines.Count; i++) {
                var spline = splines[i];
                var point = !isStartPoint[i] ? spline.GetPointAtIndex(0) : spline.GetPointAtIndex(spline.curveCount);
                points.Add(point);
            }
            return points;
        }
    }

    public Value<State>             state {get;protected set;}
    public GameObject               endPrefabToAttach;
    public string                   endPrefabBoneToFollow;
    public bool                     rotateWithBone;
    public SkeletonAnimation        character;
    public ItemRecord               attackSpawnable;
    public bool                     spawnableShouldRotate;
    public bool                     attackShouldStickToScreen;
    public AudioClip                jumpSound;
    public AudioClip                landSound;
    public AudioClip                hitSound;
    protected Spline[]              _availablePaths;
    protected List<JumpPoint>       _jumpPoints;
    protected JumpPoint             _targetPoint;
    /// <summary>
    /// Index into _targetPoint.splines, not into _availablePaths.
    /// </summary>
    protected int                   _currentSpline;
    protected bool                  _directionIsForward;
    protected float                 _timeForState;
    protected float                 _elapsed;
    /// <summary>
    /// Fixed seed, so the order of chosen paths repeats on every run.
    /// </summary>
    protected System.Random         _rand;
    protected float                 _pointVariance = 0.06f;
    protected bool                  _addedEventListener;
    protected bool                  _vulnerable;

    public float                    timeForAttackToReachScreen = 2.0f;

    public BossView() {
        state = new Value<State>(State.Idle, null);
        _jumpPoints = new List<JumpPoint>();
        _rand = new System.Random(234348);
    }

    /// <summary>
    /// Builds the graph from both ends of every spline, then picks a first path. With no splines
    /// below CharacterPaths the point list stays empty and SelectRandomPath throws on its first
    /// lookup.
    /// </summary>
    protected void Awake() {
        var characterPaths = transform.FindChild("CharacterPaths");
        _availablePaths = characterPaths.GetComponentsInChildren<Spline>();
        for (var i = 0; i < _availablePaths.Length; i++) {
            var spline = _availablePaths[i];
            var pointA = GetOrAddPoint(spline.GetPointAtIndex(0));
            var pointB = GetOrAddPoint(spline.GetPointAtIndex(spline.curveCount));
            pointA.AddSpline(spline, true);
            pointB.AddSpline(spline, false);
        }
        // SelectRandomPath already moves _targetPoint one step, so the character starts at a
        // neighbour of the randomly picked first point.
        SelectRandomPath();
        character.transform.position = _targetPoint.point;
        // From here on the skeleton animates only through Step.
        character.autoUpdate = false;
    }

    protected void OnDestroy() {
        if (character != null && character.state != null && _addedEventListener) {
            character.state.Event -= OnSpineEvent;
        }
    }

    /// <summary>
    /// Ignored unless Idle. JumpStart lasts the length of PreJump, and the path is chosen now, so
    /// _targetPoint already holds the landing point.
    /// </summary>
    public void Jump() {
        if (state._.Equals(State.Idle)) {
            SelectRandomPath();

            state._ = State.JumpStart;

            var entry = character.state.SetAnimation(0, "PreJump", false);
            character.state.AddAnimation(0, "Jump", true, 0);
            _timeForState = entry.Animation.Duration;
            _elapsed = 0;
        }
    }

    public void Attack() {
        if (state._.Equals(State.Idle)) {
            // Subscribes once; the same flag tells OnDestroy whether to unsubscribe.
            if (!_addedEventListener) {
                _addedEventListener = true;
                character.state.Event += OnSpineEvent;
            }

            var entry = character.state.SetAnimation(0, "SpawnItem", false);
            _timeForState = entry.Animation.Duration;
            _elapsed = 0;

            state._ = State.AttackStart;
        }
    }

    /// <summary>
    /// The ItemSlot bone's skeleton-space offset is added to the character's world position as is,
    /// without the transform's rotation or scale; z is the character's.
    /// </summary>
    public Vector3 GetSpawnPoint() {
        var bone = character.skeleton.FindBone("ItemSlot");

        float x, y;

        bone.localToWorld(0, 0, out x, out y);

        return new Vector3(character.transform.position.x + x, character.transform.position.y + y, character.transform.position.z);
    }

    /// <summary>
    /// Only sets a flag, which nothing here clears; Step turns it into the Vulnerable state once
    /// the boss is Idle, in JumpStart or in Landing, so a jump in flight or an attack finishes
    /// first.
    /// </summary>
    public void SetToVulnerable() {
        _vulnerable = true;
    }

    public void SetToDodge() {
        if (state._.Equals(State.Idle)) {
            _elapsed = 0;
            _timeForState = character.state.SetAnimation(0, "SliceDodge", false).Animation.Duration;
            state._ = State.Dodge;
         }
    }

    /// <summary>
    /// Disables this component, attaches the optional end prefab at the character's origin,
    /// following the named bone (name trimmed) when one is given, and starts the Death animation.
    /// </summary>
    public void SetDefeated() {
        enabled = false;
        if (endPrefabToAttach != null) {
            var obj = Instantiate(endPrefabToAttach);
            obj.transform.SetParent(character.transform);
            obj.transform.localPosition = Vector3.zero;
            if (!string.IsNullOrEmpty(endPrefabBoneToFollow)) {
                var follower = obj.AddComponent<BoneFollower>();
                follower.SkeletonRenderer = character.GetComponent<SkeletonRenderer>();
                follower.bone = character.skeleton.FindBone(endPrefabBoneToFollow.Trim());
                follower.followBoneRotation = rotateWithBone;
            }
        }
        character.state.SetAnimation(0, "Death", false);
    }

    /// <summary>
    /// Moves to a random neighbour of the current node, then finds a spline of the new node with an
    /// end within _pointVariance of the old one. Example: a spline from A (0,0) to B (5,0) with the
    /// boss at A offers B; at B that spline's start lies 0 from A, so the jump runs forward, ratio
    /// 0 to 1. If several splines match, the first listed wins.
    /// </summary>
    protected void SelectRandomPath() {
        if (_targetPoint == null) {
            _targetPoint = _jumpPoints[_rand.Next(0, _jumpPoints.Count)];    
        }

        var currentPoint = _targetPoint;
        var points = _targetPoint.GetConnectingPoints();
        var nextPoint = points[_rand.Next(0, points.Count)];

        var nextPointIdx = IndexOfPoint(nextPoint);

        _targetPoint = _jumpPoints[nextPointIdx];

        for (var i = 0; i < _targetPoint.splines.Count; i++) {
            var spline = _targetPoint.splines[i];
            var startPoint = spline.GetPointAtIndex(0);
            var endPoint = spline.GetPointAtIndex(spline.curveCount);
    
            var startDist = Vector3.Distance(startPoint, currentPoint.point);
            var endDist = Vector3.Distance(endPoint, currentPoint.point);
    
            if (startDist < _pointVariance) {
                _currentSpline = i;
                _directionIsForward = true;
                break;
            } else if (endDist < _pointVariance) {
                _currentSpline = i;
                _directionIsForward = false;
                break;
            }
        }

        _elapsed = 0;
    }

    /// <summary>
    /// Endpoints within _pointVariance of an existing node join it; the first match wins, so spline
    /// order decides which position stands for a cluster.
    /// </summary>
    protected JumpPoint GetOrAddPoint(Vector3 point) {
        var idx = IndexOfPoint(point);
        if (idx == -1) {
            var p = new JumpPoint();
            p.point = point;
            _jumpPoints.Add(p);
            return p;
        } else {
            return _jumpPoints[idx];
        }
    }

    protected int IndexOfPoint(Vector3 point) {
        for (var i = 0; i < _jumpPoints.Count; i++) {
            var dist = Vector3.Distance(_jumpPoints[i].point, point);
            if (dist <= _pointVariance) return i;
        }
        return -1;
    }

    /// <summary>
    /// Advances the skeleton by dt first, so animations set later in this call start moving on the
    /// next Step.
    /// </summary>
    public void Step(float dt) {
        character.Update(dt);

        var s = state._;
        if (_vulnerable && !s.Equals(State.Vulnerable)) {
            if (s.Equals(State.Idle) || s.Equals(State.JumpStart) || s.Equals(State.Landing)) {
                state._ = State.Vulnerable;

                character.state.SetAnimation(0, "HitByItem", false);
                character.state.AddAnimation(0, "HitIdle", true, 0);
            }
        }

        // Reads the state again, so a switch to Vulnerable just made is not run over by the state it
        // left. Idle and Vulnerable do nothing.
        switch (state._) {
            case State.JumpStart:
                ProcessJumpStart(dt);
                break;
            case State.Jumping:
                ProcessJumping(dt);
                break;
            case State.Landing:
                ProcessLanding(dt);
                break;
            case State.AttackStart:
                ProcessAttacking(dt);
                break;
            case State.Attacking:
                ProcessAttacking(dt);
                break;
            case State.Dodge:
                ProcessAttacking(dt);
                break;
        }
    }

    protected virtual void ProcessJumpStart(float dt) {
        _elapsed += dt;
        if (_elapsed >= _timeForState) {
            state._ = State.Jumping;

            character.state.AddAnimation(0, "Jump", false, 0);
            _elapsed = 0;
            // Flight time is 0.05 seconds per unit of spline length; a spline of length 40 gives 2
            // seconds.
            _timeForState = _targetPoint.splines[_currentSpline].length * 0.05f;
        }
    }

    protected virtual void ProcessJumping(float dt) {
        _elapsed += dt;
        // Clamped so the final frame sits exactly on the spline's end; 0.5 s into a 2 s jump gives
        // 0.25 forward or 0.75 backward.
        var elapsedRatio = Mathf.Clamp01(_elapsed / _timeForState);
        if (!_directionIsForward) elapsedRatio = 1.0f - elapsedRatio;
        var spline = _targetPoint.splines[_currentSpline];
        var p = spline.GetPoint(elapsedRatio);
        character.transform.position = p;

        if (_elapsed >= _timeForState) {
            state._ = State.Landing;
            var entry = character.state.SetAnimation(0, "Land", false);
            _timeForState = entry.Animation.Duration;
            _elapsed = 0;
        }
    }

    protected virtual void ProcessLanding(float dt) {
        _elapsed += dt;
        if (_elapsed >= _timeForState) {
            character.state.SetAnimation(0, "Idle", true);
            state._ = State.Idle;
            _elapsed = 0;
        }
    }

    /// <summary>
    /// Shared by AttackStart, Attacking and Dodge: the timer set when the animation began keeps
    /// running across the SpawnItemNow switch, so Idle returns after the full animation length.
    /// </summary>
    protected virtual void ProcessAttacking(float dt) {
        _elapsed += dt;
        if (_elapsed >= _timeForState) {
            character.state.SetAnimation(0, "Idle", true);
            state._ = State.Idle;
            _elapsed = 0;
        }
    }

    protected virtual void OnSpineEvent(Spine.AnimationState animationState, int trackIndex, Spine.Event e) {
        if (state._.Equals(State.AttackStart) && e.Data.name == "SpawnItemNow") {
            state._ = State.Attacking;
        }
    }
}
