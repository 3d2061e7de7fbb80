/*
 * Gives a guard sight made of a fan of 2D raycasts, and draws that sight as a vision-cone mesh. On
 * each physics step, CastVisionRays fires visionRayCount rays across fov degrees around the
 * object's z rotation. GenerateVisionCone then rebuilds the mesh from those hits. A ray that hits
 * a Player-tagged collider raises the caught event, spawns the exclamation and sets the state to
 * Lost, but only while the player is not hiding and the game is not already lost. The hiding state
 * comes from StealthController notices.
 */
using UnityEngine;

public class GuardController : MonoBehaviour {

    /**
     * Determines how far past the edge of the vision cone should
     * be considered "spotted."
     */
    private const float VISION_RADIUS_EXTRA = 1;

    /// <summary>
    /// fov is in degrees and maxDistance in world units; visionRayCount sets both the number of
    /// rays and the number of cone triangles.
    /// </summary>
    public float fov = 60;
    public float maxDistance = 4;
    public int visionRayCount = 30;
    
    public MeshFilter visionCone;

    public GameObject exclamation;

	public bool debug;
    
    /// <summary>
    /// Reallocated whenever its length no longer matches visionRayCount, so the count can change at
    /// runtime.
    /// </summary>
    private VisionRay[] _visionRays;
    private Mesh _visionConeMesh;
    /// <summary>
    /// Vertex 0 is the cone's center and vertex i+1 is the end of ray i; GenerateVisionCone
    /// reallocates these arrays only when the mesh vertex count differs.
    /// </summary>
    private Vector3[] _visionConeVerts;
    private Vector2[] _visionUvs;

    private bool _isPlayerHiding;
	private StealthController.HidingMonitor mHidingMonitorDelegate;

    public delegate void OnCaughtListener(GameObject guard);
    public static event OnCaughtListener OnCaughtEvent;

    void Start () {
        // Reading MeshFilter.mesh gives this filter its own mesh instance, so rewriting it does
        // not change the shared asset.
        _visionConeMesh = visionCone.mesh;
        _isPlayerHiding = false;
		mHidingMonitorDelegate = OnPlayerHidingStateChanged;
		StealthController.OnHidingStateChangedEvent += mHidingMonitorDelegate;
    }

    void Update () {
        if (debug)
        {
            DebugVisionCasts();
        }
    }

    void FixedUpdate() {
        // Rays must be cast before the cone is generated, because the cone is built from their
        // hits.
        CastVisionRays(transform.rotation.eulerAngles.z);
        GenerateVisionCone();
        // Once one hit sets Lost, later rays in this loop and on later steps fail the state check.
        foreach (VisionRay r in _visionRays) {
            if (!_isPlayerHiding && r.hit.collider != null
				&& r.hit.collider.CompareTag("Player")
                && GameStateController.CurrentState != GameStateController.State.Lost)
            {
                if (OnCaughtEvent != null) {
                    OnCaughtEvent(gameObject);
                }
                
                // Display a gameover exclamation on the player
                GameObject e = Instantiate(exclamation);
                // Placed 2.5 units above the guard's own position.
                e.transform.position = transform.position + new Vector3(0, 2.5f, 0);
                
                GameStateController.CurrentState = GameStateController.State.Lost;
            }
        }
    }
    
    void OnDrawGizmos() {
        Gizmos.DrawWireMesh(_visionConeMesh, visionCone.transform.position);
    }

    void OnDestroy() {
        StealthController.OnHidingStateChangedEvent -= mHidingMonitorDelegate;
    }

    protected void OnPlayerHidingStateChanged(GameObject player, bool hiding) {
        _isPlayerHiding = hiding;
    }


    /// <summary>
    /// Rays start at rotation - fov/2 and step by fov / visionRayCount degrees; with fov 60, 30
    /// rays and rotation 0 they run from -30 to 28 in 2-degree steps.
    /// </summary>
    private void CastVisionRays(float rotation) {
        if (_visionRays == null || _visionRays.Length != visionRayCount) {
            _visionRays = new VisionRay[visionRayCount];
            for (int i = 0; i < visionRayCount; i++) {
                _visionRays[i] = new VisionRay();
            }
        }
        
        float start = rotation - fov / 2;
        for (int i = 0; i < visionRayCount; i++) {
            Vector2 dir = new Vector2(Mathf.Cos(Mathf.Deg2Rad * start),
                Mathf.Sin(Mathf.Deg2Rad * start));
            
            Vector3 pos = transform.position;
            // The hit is stored with each ray and reused by the cone, the caught check and the
            // debug drawing.
            _visionRays[i].ray.origin = new Vector2(pos.x, pos.y);
            _visionRays[i].ray.direction = dir;
            // Physics2D.Raycast reports the first collider within maxDistance; its collider is
            // null when nothing is hit.
            _visionRays[i].hit = Physics2D.Raycast(
               _visionRays[i].ray.origin,
               _visionRays[i].ray.direction,
               maxDistance);
            
            start += fov / visionRayCount;
        }
    }
    
    /// <summary>
    /// Builds a triangle fan with the center at vertex 0 and one outer vertex per ray, then moves
    /// the cone object onto the guard.
    /// </summary>
    private void GenerateVisionCone() {
        // Arrays, normals and triangles are rebuilt only when the mesh vertex count differs from
        // visionRayCount + 1; otherwise only positions and UVs are updated.
        if (_visionConeMesh.vertexCount != visionRayCount + 1) {
            _visionConeVerts = new Vector3[visionRayCount + 1];
            _visionUvs = new Vector2[visionRayCount + 1];
            Vector3[] norm = new Vector3[visionRayCount + 1];
            int[] indices = new int[3 * visionRayCount];
            
            for (int i = 0; i < visionRayCount + 1; i++) {
                _visionConeVerts[i] = new Vector3();
                _visionUvs[i] = new Vector2();
                norm[i] = new Vector3(0, 0, 1);
            }
            
            int j;
            // Triangle j is (j+2, j+1, 0) and joins two neighbouring ray ends to the center; with
            // 30 rays, j runs from 0 to 28.
            for (j = 0; j < visionRayCount - 1; j++)  {
                indices[3*j] = j + 2;
                indices[3*j+1] = j + 1;
                indices[3*j+2] = 0;
            }
            
            // Last small section loops back around to 1
            indices[3*j] = 1;
            // After the loop j equals visionRayCount - 1, so this final triangle is (1,
            // visionRayCount, 0) and fills the last three index slots.
            indices[3*j+1] = j + 1;
            indices[3*j+2] = 0;
            
            // Vertices are assigned before triangles so that the new indices are within the vertex
            // range.
            _visionConeMesh.vertices = _visionConeVerts;
            _visionConeMesh.normals = norm;
            _visionConeMesh.triangles = indices;
        }
        
        _visionConeVerts[0].Set (0, 0, -2);
        _visionUvs[0].Set (0, 0);
        for (int i = 0; i < visionRayCount; i++) {
            Vector2 vector = _visionRays[i].ray.direction.normalized;
            float distance;
            if (_visionRays[i].hit.collider != null) {
                distance = _visionRays[i].hit.distance;
            } else {
                distance = maxDistance;
            }
            // Each outer vertex is pushed VISION_RADIUS_EXTRA past the hit or past maxDistance;
            // with maxDistance 4 and no hit, it sits 5 units out.
            distance += VISION_RADIUS_EXTRA;

            Vector2 hitPos = _visionRays[i].ray.origin + distance * vector;
            // Stored relative to the guard, because the cone object is moved onto the guard's
            // position at the end.
            _visionConeVerts[i + 1].Set(hitPos.x - transform.position.x,
				hitPos.y - transform.position.y, -2);
            // UV x is the vertex distance divided by the full reach; with defaults, a miss gives
            // 5/5 = 1 and a hit at 2 units gives 3/5 = 0.6.
            _visionUvs[i + 1].x = (_visionConeVerts[0] - _visionConeVerts[i + 1]).magnitude
				/ (maxDistance + VISION_RADIUS_EXTRA);
        }
        
        _visionConeMesh.vertices = _visionConeVerts;
        _visionConeMesh.uv = _visionUvs;
        _visionConeMesh.RecalculateBounds();
        _visionConeMesh.RecalculateNormals();
        // Passing false keeps the mesh readable, so its arrays can be rewritten on the next step.
        _visionConeMesh.UploadMeshData(false);
        _visionConeMesh.Optimize();
        
        visionCone.transform.position = transform.position;
    }
    
    /// <summary>
    /// Draws each ray in the scene view for one frame, out to the hit or to maxDistance: red for a
    /// Player hit, yellow for any other collider, green for no hit.
    /// </summary>
    private void DebugVisionCasts() {
        Vector3 origin = new Vector3();
        Vector3 direction = new Vector3();
        foreach (VisionRay r in _visionRays) {
            origin.x = r.ray.origin.x;
            origin.y = r.ray.origin.y;
            origin.z = 0;
            direction.x = r.ray.direction.x;
            direction.y = r.ray.direction.y;
            direction.z = 0;
            
            Collider2D collider = r.hit.collider;
			float distance;
			Color color;
            if (collider != null) {
                if (collider.CompareTag("Player")) {
                    color = Color.red;
                } else {
                    color = Color.yellow;
                }
                distance = r.hit.distance;
            } else {
				color = Color.green;
                distance = maxDistance;
            }
            Debug.DrawRay(origin, distance * direction, color);
        }
    }

    /// <summary>
    /// A struct held in an array, so writes through _visionRays[i] change the stored element in
    /// place.
    /// </summary>
    private struct VisionRay
    {   
		public Ray2D ray;
		public RaycastHit2D hit;
    };
}
