/*
 * Merges many MeshFilters into skinned meshes, one per material and layer, where each source mesh
 * becomes a bone driven by its own transform. A single persistent instance collects filters
 * through AddNewGlobalMesh after each level load. Each filter's mesh, transform and bind pose go
 * into a SkinnedMeshStatistics entry, and its MeshFilter and MeshRenderer are destroyed in play
 * mode. CombineAfterDelay seconds after the load, CombineGlobalMeshes builds every combined mesh
 * and closes registration until the next level. DoMeshCombine performs the same merge immediately
 * for a caller-supplied list and renderer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SkinnedMeshCreator : MonoBehaviour
{
    /// <summary>
    /// Allows us to wait for the time it takes to instantiate everything in the scene before combining.
    /// </summary>
    private const float CombineAfterDelay = 2.5f;
    #region  Singlton access
    private static SkinnedMeshCreator _instance = null;

    public static SkinnedMeshCreator Instance
    {
        get
        {
            if (_instance == null)
            {
                // The instance is found in the scene if possible. Otherwise it is created from a
                // prefab in Resources, which must carry a SkinnedMeshCreator.
                _instance = GameObject.FindObjectOfType(typeof(SkinnedMeshCreator)) as SkinnedMeshCreator;
                if (_instance == null)
                {
                    GameObject go = Resources.Load("--DONT DESTROY ON LOAD--") as GameObject;
                    go = BaseClasses.CreateObjectInherited(go, "--DONT DESTROY ON LOAD--", null, Vector3.zero, Vector3.one, Quaternion.identity);
                    _instance = go.GetComponent<SkinnedMeshCreator>();
                }
            }
            return _instance;
        }
    }

    #endregion
    //global info to take and snag
    public List<SkinnedMeshStatistics> GlobalMaterialSkinLibrary = new List<SkinnedMeshStatistics>();
    public bool CombiningAvailable = true;

    void Start()
    {
        GameObject.DontDestroyOnLoad(this.gameObject);
        OnLevelWasLoaded();
    }

    void OnLevelWasLoaded()
    {
        CombiningAvailable = true;
        // Entries whose combined renderer was destroyed with the previous level are dropped, and
        // the surviving entries are kept.
        GlobalMaterialSkinLibrary.RemoveAll(e => e.SkinnedRenderer == null);
        RunMethodMaster.Instance.RunFunctionAfterDelay(CombineAfterDelay, CombineGlobalMeshes, false);
    }

    private void CombineGlobalMeshes()
    {
        foreach (SkinnedMeshStatistics material in GlobalMaterialSkinLibrary)
        {
            if (material.AsMaterial != null)
            {
                // Updating offscreen prevents a combined mesh from being culled, since its bounds
                // come from the merged geometry.
                material.SkinnedRenderer.updateWhenOffscreen = true;
                material.SkinnedRenderer.castShadows = false;
                material.SkinnedRenderer.receiveShadows = false;

                DoBasicMeshCombination(material);
                // Objects on layers 0 and 1 have their combined renderer object switched off and
                // on after the new mesh is assigned.
                if (material.Layer == 0 || material.Layer == 1)
                {
                    material.SkinnedRenderer.gameObject.active = false;
                    material.SkinnedRenderer.gameObject.active = true;
                }
            }
        }
        // From here on, AddNewGlobalMesh ignores calls until OnLevelWasLoaded reopens
        // registration.
        CombiningAvailable = false;
    }

    public void AddNewGlobalMesh(MeshFilter forFilter)
    {
        if (!CombiningAvailable)
        {
            return;
        }

        Material toMaterial = forFilter.GetComponent<MeshRenderer>().sharedMaterial;

        if (toMaterial == null)
        {
            throw new System.Exception("Material assigned to combined skin cannot be null!");
        }
        // Entries are keyed by both shared material and layer. Two filters using material M on
        // layer 0 share one renderer, while M on layer 8 gets a separate one.
        int index = GlobalMaterialSkinLibrary.FindIndex(e => e.AsMaterial == toMaterial && e.Layer == forFilter.gameObject.layer);
        if (index == -1)
        {
            GlobalMaterialSkinLibrary.Add(CreateNewMesh(toMaterial, forFilter.gameObject.layer));
            index = GlobalMaterialSkinLibrary.Count-1;
        }
        // SkinnedMeshStatistics is a class, so DoMeshCleaning changes the entry in place, and the
        // assignment stores the same reference.
        GlobalMaterialSkinLibrary[index] = DoMeshCleaning(forFilter, GlobalMaterialSkinLibrary[index]);
    }

    private static SkinnedMeshStatistics CreateNewMesh(Material toMaterial, LayerMask toLayer)
    {
        // Each combined renderer lives on a new root GameObject named after its material.
        SkinnedMeshRenderer smr = new GameObject("|-" + toMaterial.name + "-|").AddComponent<SkinnedMeshRenderer>();
        smr.material = toMaterial;
        smr.gameObject.layer = toLayer;
        return new SkinnedMeshStatistics { SkinnedRenderer = smr, AsMaterial = toMaterial, Layer= smr.gameObject.layer };
    }

    public void DoMeshCombine(ICollection<MeshFilter> meshFilters, SkinnedMeshRenderer skinnedMesh)
    {
        SkinnedMeshStatistics stats = new SkinnedMeshStatistics { SkinnedRenderer = skinnedMesh };

        // An empty collection would produce a renderer with no bones or geometry, so it is
        // rejected before any work.
        if (meshFilters.Count == 0)
        {
            throw new System.Exception("You need at least one child meshfilter to make a skinned mesh renderer work");
        }
        // The same statistics object is threaded through every filter in collection order, which
        // fixes each child's bone index.
        stats = meshFilters.Aggregate(stats, (current, filter) => DoMeshCleaning(filter, current));

        DoBasicMeshCombination(stats);
    }

    private static SkinnedMeshStatistics DoMeshCleaning(MeshFilter toFilter, SkinnedMeshStatistics forStats)
    {
        // Static objects are skipped before their transform or bind pose is added, which keeps the
        // three lists index-aligned.
        if (toFilter.gameObject.isStatic)
        {
            Debug.LogError("Is Static: Don't make a skinned mesh.", toFilter);
            return forStats;
        }
        else
        {
            forStats.ChildMeshes.Add(toFilter.sharedMesh);
        }
        forStats.ChildTransforms.Add(toFilter.transform);
        forStats.BindPoses.Add(toFilter.transform.worldToLocalMatrix * toFilter.transform.localToWorldMatrix);
        // In edit mode the source components stay in place, and only the data is collected.
        if (!Application.isPlaying)
        {
            return forStats;
        }
        // The source object stops drawing itself, and the combined skinned renderer draws its
        // geometry through its transform as a bone.
        Destroy(toFilter.GetComponent<MeshRenderer>());
        Destroy(toFilter);
        return forStats;
    }

    private static void DoBasicMeshCombination(SkinnedMeshStatistics stats)
    {
        var newMesh = new Mesh();
        var vertices = new List<Vector3>();
        var uvs = new List<Vector2>();
        var triangles = new List<int>();
        var optionalBones = new List<BoneWeight>();
        int vertCount = 0;

        // Each child mesh becomes bone i, so ChildMeshes, ChildTransforms and BindPoses must stay
        // index-aligned.
        for (var i = 0; i < stats.ChildMeshes.Count; i++)
        {
            if (stats.ChildMeshes[i] == null || stats.ChildTransforms[i]==null)
            {
                // A missing mesh or transform is logged and skipped, but later children still use
                // their own index i as the bone index.
                Debug.LogError(stats.ChildTransforms[i], stats.ChildTransforms[i]);
                continue;
            }

            vertices.AddRange(stats.ChildMeshes[i].vertices);
            uvs.AddRange(stats.ChildMeshes[i].uv);
            // Triangle indices are shifted by the vertices already added. If the first mesh has 4
            // vertices, the second mesh's index 0 becomes 4.
            triangles.AddRange(stats.ChildMeshes[i].triangles.Select(triangle => triangle + vertCount).ToArray());
            var numVertices = stats.ChildMeshes[i].vertices.Length;
            int ii;
            // Every vertex of child i is weighted fully to bone i, so the vertex follows that
            // child's transform.
            var boneWeight = new BoneWeight { boneIndex0 = i, weight0 = 1 };
            for (ii = 0; ii < numVertices; ii++)
            {
                optionalBones.Add(boneWeight);
            }
            vertCount += numVertices;
        }

        newMesh.vertices = vertices.ToArray();
        newMesh.uv = uvs.ToArray();
        newMesh.triangles = triangles.ToArray();
        newMesh.RecalculateNormals();
        newMesh.boneWeights = optionalBones.ToArray();

        newMesh.bindposes = stats.BindPoses.ToArray();
        newMesh.RecalculateBounds();
        newMesh.Optimize();

        // The bones array is in the same order as the bind poses, which matches the bone indices
        // written above.
        stats.SkinnedRenderer.bones = stats.ChildTransforms.ToArray();
        stats.SkinnedRenderer.sharedMesh = newMesh;
        // The source meshes are released once they are merged, and ChildTransforms and BindPoses
        // remain on the entry.
        stats.ChildMeshes= null;
    }

    [System.Serializable]
    public class SkinnedMeshStatistics
    {
        /// <summary>
        /// Entry i of ChildMeshes, ChildTransforms and BindPoses describes the same source filter.
        /// </summary>
        public List<Mesh> ChildMeshes = new List<Mesh>();
        public List<Transform> ChildTransforms = new List<Transform>();
        [HideInInspector]
        public List<Matrix4x4> BindPoses = new List<Matrix4x4>();
        public SkinnedMeshRenderer SkinnedRenderer;
        public Material AsMaterial;
        public int Layer;
    }
}
