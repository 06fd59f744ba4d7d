/*
 * Wobbles an object's local position around a center point using Perlin noise. The noise
 * coordinates advance every frame. A new position is written only once updateEvery seconds have
 * built up and, when culling is on, only while a child renderer is visible. Start records the
 * current local position as the center; SetCenterPoint can move it later.
 */
using UnityEngine;

namespace LANNEVAN.Animation {
    public class MovePerlin : MonoBehaviour {

        public float updateEvery;
        public Vector2 range;
        public Vector2 speed;
        public bool useCameraCulling = true;

        protected float _countX, _countY;
        protected float _updates;
        protected Vector2 _startPerlin;
        protected Vector3 _startPosition;
        protected Transform _trans;
        protected Renderer _renderer;

        void Start() {
            if(useCameraCulling)
            {
                _renderer = gameObject.GetComponentInChildren<Renderer>();
            }
            
            // Random offsets put each instance in a different region of the noise field, so copies
            // of the object do not move in step.
            _startPerlin = new Vector2(Random.value * 1000f, Random.value * 1000f);
            _trans = gameObject.GetComponent<Transform>();
            SetCenterPoint(_trans.localPosition);
            _countX = _startPerlin.x;
            _countY = _startPerlin.y;
        }
    
        void Update() {
            float deltaTime = Time.deltaTime;
            // Time builds up on every frame, even culled ones, so the first visible frame after a
            // hidden stretch updates straight away.
            _updates += deltaTime;

            _countX += deltaTime * speed.x;
            _countY += deltaTime * speed.y;

            // Don't check until we are ready.
            if (_updates < updateEvery || (useCameraCulling && (_renderer == null || !_renderer.isVisible)) )
                return;

            // PerlinNoise gives roughly 0 to 1, so -0.5 + n*2 spans about -0.5 to 1.5 before
            // scaling; for example n = 0.5 gives 0.5 * range.x.
            float xPos = (-0.5f + Mathf.PerlinNoise(_countX, _startPerlin.x) * 2f) * range.x;
            // The fixed start value fills the other noise axis, so each axis walks its own line
            // through the noise.
            float yPos = (-0.5f + Mathf.PerlinNoise(_startPerlin.y, _countY) * 2f) * range.y;
            
            // The timer resets only after a position is written; frames that return early keep
            // adding to it.
            _updates = 0;
      
            // Z stays at the center's z, so the motion is confined to the local XY plane.
            _trans.localPosition = new Vector3(_startPosition.x + xPos, _startPosition.y + yPos, _startPosition.z);
        }

        public void SetCenterPoint( Vector3 position )
        {
            _startPosition = position;
        }

    }


}
