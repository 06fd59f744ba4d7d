/*
 * Draws a tapering, colour-fading trail through recent positions with immediate-mode GL after the
 * main camera renders, in this object's local space. Samples form a linked list from newest
 * (_head) to oldest, reusing pooled Coord objects: AddPosition pushes a new head, Update ages
 * every sample, and PostRender draws the strip and then drops from the tail as many samples as are
 * older than maxTime.
 */
using UnityEngine;
using Bombe;

public class DrawSword : MonoBehaviour {
    public Shader shader;
    public float lineWidth = 0.5f;
    public Color color = Color.black;
    public Color colorEnd = Color.black;
    public int maxPoints = 50;
    public bool linearDodge = true;

    public float maxTime = 0.3f;

    /// <summary>
    /// One trail sample; above and below are the strip edges, offset perpendicular to angle.
    /// </summary>
    private class Coord {
        static private readonly float halfPi = Mathf.PI / 2.0f;

        public Vector3 pos;
        public Vector3 above;
        public Vector3 below;
        public Coord next;
        public float angle;
        public float time;
        public bool angleCalc;

        public void Reset() {
            next = null;
            angleCalc = false;
            angle = 0;
            time = 0;
        }

        /// <summary>
        /// Example: angle 0 and halfHeight 0.25 put above at (x, y+0.25) and below at (x, y-0.25).
        /// </summary>
        public void CalcAboveBelow(float halfHeight) {
            above = new Vector3(halfHeight * Mathf.Cos(angle + halfPi) + pos.x, halfHeight * Mathf.Sin(angle + halfPi) + pos.y, pos.z);
            below = new Vector3(halfHeight * Mathf.Cos(angle - halfPi) + pos.x, halfHeight * Mathf.Sin(angle - halfPi) + pos.y, pos.z);
        }
    }

    private Material _mat;
    private Coord _head;
    private int _numPoints;
    private Pool<Coord> _coordPool = new Pool<Coord>(() => {
        return new Coord();
    });

    void OnEnable() {
        shader = shader == null ? Shader.Find("Hidden/Internal-Colored") : shader;
        _mat = _mat == null ? new Material(shader) : _mat;
        if (linearDodge) {
            _mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);  //set the source blending mode to source alpha
            _mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.One);  //set the destination blending mode to one, so they are added 1:1
        }
        _mat.hideFlags = HideFlags.HideAndDontSave;
        // Matched by the removal in OnDisable, so a disabled trail stops drawing.
        Camera.onPostRender += PostRender;
    }

    void OnDisable() {
        Camera.onPostRender -= PostRender;
    }

    /// <summary>
    /// The material is hidden and not saved, so nothing else destroys it.
    /// </summary>
    void OnDestroy() {
        Destroy(_mat);
    }

    private void PostRender(Camera cam) {
        if (_numPoints < 2 || cam != Camera.main) return;

        _mat.SetPass(0);
        GL.PushMatrix();
        GL.MultMatrix(transform.localToWorldMatrix);

        // Half-widths fall by halfHeightDelta per sample and reach zero at the tail: lineWidth 0.5
        // over 5 samples gives 0.2, 0.15, 0.1, 0.05 and 0 from head to tail.
        var halfHeight = lineWidth * 0.5f;
        var halfHeightDelta = halfHeight / _numPoints;
        _head.CalcAboveBelow(halfHeight);

        GL.Begin(GL.TRIANGLE_STRIP);
        var currentCoord = _head;
        Coord prevCoord = null;
        float current = _numPoints - 1;
        var toRespawn = 0;
        while (currentCoord != null) {
            var nextCoord = currentCoord.next;
            currentCoord.CalcAboveBelow(halfHeightDelta * current);
            // Angles for middle points use the neighbours on both sides and are cached after first
            // use; the tail keeps its angle and, at zero width, ends the taper.
            if (prevCoord != null) {
                if (!currentCoord.angleCalc && nextCoord != null) {
                    currentCoord.angle = Mathf.Atan2(prevCoord.pos.y - nextCoord.pos.y, prevCoord.pos.x - nextCoord.pos.x);
                    currentCoord.angleCalc = true;
                }
                // Blends from near color at the head toward colorEnd at the tail; the second of
                // five samples uses 0.6.
                GL.Color(Color.Lerp(colorEnd, color, current /_numPoints)); 
                GL.Vertex(prevCoord.above);
                GL.Vertex(prevCoord.below);
                GL.Vertex(currentCoord.above);
                GL.Vertex(currentCoord.below);
            }
            if (currentCoord.time > maxTime) {
                toRespawn++;
            }
            current--;
            prevCoord = currentCoord;
            currentCoord = currentCoord.next;
        }
        // Removal waits until the walk ends so the list is not changed under it; older samples sit
        // at the tail, so popping from the tail removes the expired ones.
        while (toRespawn-- > 0) {
            Pop();
        }
        GL.End();
        GL.PopMatrix();
    }

    void Update() {
        var dt = Time.deltaTime;
        var currentCoord = _head;
        while (currentCoord != null) {
            currentCoord.time += dt;
            currentCoord = currentCoord.next;
        }
    }

    /// <summary>
    /// Resets every sample and returns it to the pool.
    /// </summary>
    public void Clear() {
        var currentCoord = _head;
        _head = null;
        _numPoints = 0;
        while (currentCoord != null) {
            var freeCoord = currentCoord;
            currentCoord = currentCoord.next;
            freeCoord.Reset();
            _coordPool.Put(freeCoord);
        }
    }

    public void AddPosition(float x, float y) {
        var head = _head;
        var newCoord = _coordPool.Take();
        newCoord.pos = new Vector3(x, y, 0);
        // The new head's angle points from the previous head toward it and is kept while it stays
        // the head.
        if (head != null) newCoord.angle = Mathf.Atan2(newCoord.pos.y - head.pos.y, newCoord.pos.x - head.pos.x);
        newCoord.next = head;
        _head = newCoord;
        _numPoints++;

        // Trimming runs while the count reaches maxPoints, so at most maxPoints - 1 remain: 49 for
        // the default 50.
        while (_numPoints >= maxPoints) {
            Pop();
        }
    }

    /// <summary>
    /// Walks to the tail and returns it to the pool; with one sample left it does nothing, so Pop
    /// never empties the trail.
    /// </summary>
    public void Pop() {
        if (_head == null) return;
        var current = _head;
        Coord previous = null;
        while (current.next != null) {
            previous = current;
            current = current.next;
        }
        if (previous != null) {
            var last = previous.next;
            last.Reset();
            previous.next = null;
            _coordPool.Put(last);
            _numPoints--;
        }
    }
}
