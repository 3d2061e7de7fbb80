/*
 * Records where the player died, grouped by scene name, and saves these positions to a binary file
 * in the persistent data folder. On Awake it loads the file and spawns tombstones for the active
 * scene. Add and Clear change the active scene's list, adjust a running death toll that covers
 * every scene, and then rewrite the whole file. The static methods forward to the single instance
 * and do nothing, or return 0, when there is none.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Tombstones : MonoBehaviour
{

    /// <summary>
    /// The leading slash lets this name be appended directly to Application.persistentDataPath.
    /// </summary>
    private const string SAVE_FILE = "/tombstones.bsd";
    private static Tombstones gInstance;

    public GameObject tombstoneObject;

    [System.Serializable]
    struct Tombstone
    {

        public Tombstone(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public float x;
        public float y;
    }

    /// <summary>
    /// Maps each scene name to its death positions. It is assigned in LoadTombstones, so it must be
    /// loaded before CurrentLocations is used.
    /// </summary>
    private Dictionary<string, List<Tombstone>> _locations;

    private int _deathToll;

    public static void AddTombstone(Vector2 position)
    {
        if (gInstance != null)
        {
            gInstance.Add(position);
        }
    }

    public static int GetDeathToll()
    {
        if ( gInstance != null ) {
            return gInstance._deathToll;
        }

        return 0;
    }

    public static void ClearTombstones() {
        if ( gInstance != null ) {
            gInstance.Clear();
        }
    }

    /// <summary>
    /// Creates and stores an empty list on first access for a scene, so callers never receive null.
    /// </summary>
    private List<Tombstone> CurrentLocations{

        get
        {

            Scene scene = SceneManager.GetActiveScene();
            string key = scene.name;

            List<Tombstone> tombs;

            _locations.TryGetValue(key, out tombs);
            if ( tombs == null )
            {
                tombs = new List<Tombstone>();
                _locations[key] = tombs;
            }

            return tombs;
        }

    }

    void Awake()
    {

        // Destroy takes effect only at the end of the frame and no return follows it, so a
        // duplicate created by a scene load still loads the file and spawns that scene's
        // tombstones before it is removed.
        if (gInstance != null && gInstance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            gInstance = this;
        }

        LoadTombstones();
        CreateTombstones();

        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
    }

    void LoadTombstones() {

        // File layout is an Int32 scene count, then for each scene a length-prefixed name, an
        // Int32 tombstone count, and that many x, y Single pairs.
        if (File.Exists(Application.persistentDataPath + SAVE_FILE))
        {
            _locations = new Dictionary<string, List<Tombstone>>();

            try
            {
                using (FileStream file = File.Open(Application.persistentDataPath + SAVE_FILE, FileMode.Open))
                using (BinaryReader reader = new BinaryReader(file))
                {
                    int sceneCount = reader.ReadInt32();
                    for (int i = 0; i < sceneCount; i++)
                    {
                        string key = reader.ReadString();
                        int count = reader.ReadInt32();
                        List<Tombstone> tombs = new List<Tombstone>();
                        for (int j = 0; j < count; j++)
                        {
                            float x = reader.ReadSingle();
                            float y = reader.ReadSingle();
                            tombs.Add(new Tombstone(x, y));
                        }
                        _locations[key] = tombs;
                    }
                }
            }
            catch (IOException)
            {
                // A truncated file raises EndOfStreamException, a kind of IOException, so it also
                // lands here, and all saved positions are discarded in favour of an empty map.
                _locations = new Dictionary<string, List<Tombstone>>();
            }
        }
        else
        {
            _locations = new Dictionary<string, List<Tombstone>>();
            // When no save file exists, a file is written containing only a scene count of 0.
            SaveTombstones();
        }

        // The toll is recounted from every scene's list, not just the active scene's.
        _deathToll = 0;
        foreach ( string key in _locations.Keys ) {

            List<Tombstone> tombs = _locations[key];
            if ( tombs != null ) {
                _deathToll += tombs.Count;
            }
        }
    }

    private void SaveTombstones() {

        using ( FileStream file = File.Create( Application.persistentDataPath + SAVE_FILE ) )
        using ( BinaryWriter writer = new BinaryWriter( file ) )
        {
            writer.Write( _locations.Count );
            foreach ( KeyValuePair<string, List<Tombstone>> entry in _locations ) {

                writer.Write( entry.Key );

                // A null list is written with a count of 0 to keep the file layout consistent.
                List<Tombstone> tombs = entry.Value ?? new List<Tombstone>();
                writer.Write( tombs.Count );
                foreach ( Tombstone tomb in tombs ) {
                    writer.Write( tomb.x );
                    writer.Write( tomb.y );
                }
            }
        }
    }

    void CreateTombstones() {

        List<Tombstone> spawns = CurrentLocations;
        lock (spawns)
        {
            foreach (Tombstone spawn in spawns)
            {
                CreateTombstone(spawn);
            }
        }
    }

    void Add(Vector2 position)
    {

        List<Tombstone> spawns = CurrentLocations;
        lock (spawns)
        {
            spawns.Add( new Tombstone( position.x, position.y ) );
        }

        _deathToll++;

        // Each death rewrites the entire file, so the save always matches memory.
        SaveTombstones();
    }

    void Clear()
    {

        int count;
        List<Tombstone> spawns = CurrentLocations;
        lock (spawns)
        {
            count = spawns.Count;
            spawns.Clear();
        }

        // Only the active scene's tombstones are removed, so the toll drops by exactly that many
        // and other scenes keep their counts.
        _deathToll -= count;

        SaveTombstones();
    }

    void CreateTombstone(Tombstone tombstone)
    {
        GameObject spawn = Instantiate(tombstoneObject);
        // Tombstones are placed at z = 0, whatever the saved position's scene depth.
        spawn.transform.position = new Vector3( tombstone.x, tombstone.y, 0 );
    }
}
