/*
 * Maps resource names from a config asset to Resources paths, loads assets on demand and caches
 * each in a per-type pool with a reference count. LoadResources has to run first: it reads the
 * config and, through LoadData, fills the name-to-path tables, loading whole sprite sheets or
 * making prefab and particle copies for rows marked to preload. The Get methods for textures,
 * controllers, prefabs, particles and materials load an asset on the first request and add one to
 * its count on later requests. The matching Unload methods subtract one, and some of them release
 * the asset when the count reaches zero. Sprites are cached a whole sheet at a time. The object
 * pool region keeps lists of inactive copies keyed by the source prefab's instance ID and hands
 * them out in rotation through a cursor.
 */
using System.Collections.Generic;
using UnityEngine;
using Simple_Utility_Template;


public class SimpleResourcesManager : Singleton_Template<SimpleResourcesManager> {

    /// <summary>
    /// LoadData's switch uses each config row's DATA_TYPE to choose which path table the row goes
    /// into, so these values must match the ones stored in the config asset.
    /// </summary>
    public enum DATA_TYPE {
        TEXTURE_FILE = 0,
        SPRITE_SHEET_FILE = 1,
        CONTROLLER_FILE = 2,
        PREFAB = 3,
        PARTICLE = 4,
        MATERIAL = 5
    };

    /// <summary>
    /// Resources.Load takes this path relative to a Resources folder and without a file extension.
    /// </summary>
    private static readonly string resourceConfigPath = "Config/RESOURCE_CONFIG";
    private bool allObjectsPreLoaded = false;
    private RESOURCE_CONFIG resourceConfig;

    /// <summary>
    /// Only LoadData fills these tables, and every Get method checks them first. A name missing
    /// from the config returns null even if the asset exists under Resources.
    /// </summary>
    private Dictionary<string, PATH_STRUCT> m_Texture_Files_Path = new Dictionary<string, PATH_STRUCT>();
    private Dictionary<string, PATH_STRUCT> m_Sprites_Files_Path = new Dictionary<string, PATH_STRUCT>();
    private Dictionary<string, PATH_STRUCT> m_Controllers_Files_Path = new Dictionary<string, PATH_STRUCT>();
    private Dictionary<string, PATH_STRUCT> m_Prefabs_Files_Path = new Dictionary<string, PATH_STRUCT>();
    private Dictionary<string, PATH_STRUCT> m_Particle_Files_Path = new Dictionary<string, PATH_STRUCT>();
    private Dictionary<string, PATH_STRUCT> m_Material_Files_Path = new Dictionary<string, PATH_STRUCT>();

    /// <summary>
    /// m_Count is a reference count. Textures, controllers, prefabs, particles and materials get an
    /// entry only after a successful load, with the count starting at 1.
    /// </summary>
    private Dictionary<string, TEXTURE2D_STRUCT> m_TexturePool = new Dictionary<string, TEXTURE2D_STRUCT>();
    private Dictionary<string, AUDIOCLIP_STRUCT> m_AudioClipPool = new Dictionary<string, AUDIOCLIP_STRUCT>();
    private Dictionary<string, SPRITE_STRUCT> m_SpritePool = new Dictionary<string, SPRITE_STRUCT>();
    private Dictionary<string, ANIMATOR_CONTROLLER_STRUCT> m_AnimatorControllersPool = new Dictionary<string, ANIMATOR_CONTROLLER_STRUCT>();
    private Dictionary<string, PREFAB_STRUCT> m_PrefabsPool = new Dictionary<string, PREFAB_STRUCT>();
    private Dictionary<string, PREFAB_STRUCT> m_ParticlePool = new Dictionary<string, PREFAB_STRUCT>();
    private Dictionary<string, MATERIAL_STRUCT> m_MaterialPool = new Dictionary<string, MATERIAL_STRUCT>();

    /// <summary>
    /// Both dictionaries are keyed by the source prefab's GetInstanceID. AddObjectToPreloadPool
    /// adds their entries together and RemoveAllObjectInPool removes them together; poolCursors
    /// holds the index of the next copy GetNextObjectFromPool will return.
    /// </summary>
    private Dictionary<int, List<GameObject>> instantiatedObjects = new Dictionary<int, List<GameObject>>();
    private Dictionary<int, int> poolCursors = new Dictionary<int, int>();

    /// <summary>
    /// Must run before any Get call. If the config asset is missing, resourceConfig is null and
    /// reading dataArray throws. A second call throws ArgumentException from Dictionary.Add,
    /// because the path keys already exist.
    /// </summary>
    public void LoadResources() {
        //0 Load resource config
        resourceConfig = (RESOURCE_CONFIG)Resources.Load(resourceConfigPath, typeof(RESOURCE_CONFIG));

        //1 /Doc data tu config
        int totalData = resourceConfig.dataArray.Length;
        // Rows are handled in config order. A preloading prefab row needs only its own path entry,
        // which LoadData adds before it preloads.
        for(int i = 0; i < totalData; i++) {
            LoadData(resourceConfig.dataArray[i]);
        }
    }

    /// <summary>
    /// First call: the texture loads and is stored with count 1. Second call: the cached texture is
    /// returned and the count becomes 2. Two UnloadTexture2D calls then bring it to 0 and release
    /// it. A failed load returns null and caches nothing, so the next call tries again.
    /// </summary>
    public Texture2D GetTexture2D(string filename) {
        //Kiem tra ton tai
        if(!m_Texture_Files_Path.ContainsKey(filename)) {
            Debug.LogError("Khong tim thay Texture " + filename);
            return null;
        }

        if(!m_TexturePool.ContainsKey(filename)) {
            PATH_STRUCT path = m_Texture_Files_Path[filename];
            Texture2D texture = (Texture2D)Resources.Load(path.path, typeof(Texture2D));

            if(texture == null) {
                LogHandler.Log("Khong the load Texture " + filename);
            }
            else {
                LogHandler.Log("Loaded Texture Name = " + filename);
                TEXTURE2D_STRUCT newstruct = new TEXTURE2D_STRUCT();
                newstruct.m_Count = 1;
                newstruct.m_Texture = texture;
                m_TexturePool.Add(filename, newstruct);
            }
            return texture;
        }
        else {
            // The pool holds structs by value, so the changed copy has to be written back. If it
            // isn't, the count change is lost.
            TEXTURE2D_STRUCT curstruct = m_TexturePool[filename];
            curstruct.m_Count += 1;
            m_TexturePool[filename] = curstruct;
            return curstruct.m_Texture;
        }
    }

    public void UnloadTexture2D(string filename) {
        if(!m_TexturePool.ContainsKey(filename)) {
            return;
        }

        TEXTURE2D_STRUCT curstruct = m_TexturePool[filename];
        curstruct.m_Count -= 1;
        m_TexturePool[filename] = curstruct;

        // At zero the asset is unloaded and the entry removed, so the next GetTexture2D reads it
        // from Resources again.
        if(curstruct.m_Count == 0) {
            //Xoa bo nho
            Resources.UnloadAsset(curstruct.m_Texture);
            m_TexturePool.Remove(filename);
        }
    }

    /// <summary>
    /// Every cached texture is released whatever its count, so earlier Get calls are not balanced
    /// by Unload calls.
    /// </summary>
    public void UnloadAllTexture2D() {
        foreach(var kvp in m_TexturePool) {
            Resources.UnloadAsset(kvp.Value.m_Texture);
        }
        m_TexturePool.Clear();
    }

    /// <summary>
    /// Sprites are keyed by sprite name alone across all sheets. A sprite cached by an earlier
    /// sheet load is found whatever spriteSheetName is passed. A missing sprite makes the whole
    /// named sheet load, and a missing sheet name returns null.
    /// </summary>
    public Sprite GetSprite(string spritename, string spriteSheetName = "") {
        //0 Kiem tra ton tai
        PATH_STRUCT path;

        if(!m_SpritePool.ContainsKey(spritename)) {
            if(m_Sprites_Files_Path.ContainsKey(spriteSheetName)) {
                //0.1 Load khong thanh cong
                path = m_Sprites_Files_Path[spriteSheetName];
                //0.2 Thu load all sprite
                LoadSpritesFromSpriteSheet(path.path);
            }
            else { //0.2 Ko tim thay ca spritesheet luon
                LogHandler.LogError("Sprite " + spritename + " Not Found!!");
                return null;
            }
        }

        //1 Kiem tra 0.2 load dc ko
        if(!m_SpritePool.ContainsKey(spritename)) {
            LogHandler.LogError("Sprite " + spritename + " Not Found!!");
            return null;
        }

        //2 Tang reference count
        SPRITE_STRUCT curstruct = m_SpritePool[spritename];
        // Sheet loads store sprites with count 0, so the first successful GetSprite makes it 1.
        curstruct.m_Count += 1;
        m_SpritePool[spritename] = curstruct;
        return curstruct.m_Sprite;
    }

    /// <summary>
    /// Only lowers the count. The entry stays in the pool and the sprite is not unloaded, so the
    /// count goes below zero if there are more unloads than gets.
    /// </summary>
    public void UnloadSprite(string spritename) {
        if(spritename == null) {
            LogHandler.LogError("Khong the unload NULL Sprite");
            return;
        }
        if(!m_SpritePool.ContainsKey(spritename)) {
            LogHandler.Log("Khong the unload Sprite: " + spritename);
            return;
        }

        SPRITE_STRUCT curstruct = m_SpritePool[spritename];
        curstruct.m_Count -= 1;
        m_SpritePool[spritename] = curstruct;
    }

    /// <summary>
    /// Clears the cache without calling Resources.UnloadAsset. A later GetSprite loads the sheet
    /// again only if it is given a sheet name from the config.
    /// </summary>
    public void UnloadAllSprite() {
        m_SpritePool.Clear();
    }

    /// <summary>
    /// Uses the same load-or-count pattern as GetTexture2D: count 1 on the first successful load,
    /// plus one on each later call, and nothing cached when the load fails.
    /// </summary>
    public RuntimeAnimatorController LoadAnimationController(string aniCtrlName) {
        //Kiem tra ton tai
        if(!m_Controllers_Files_Path.ContainsKey(aniCtrlName)) {
            LogHandler.LogError("Khong tim thay Animator Controller " + aniCtrlName);
            return null;
        }

        if(!m_AnimatorControllersPool.ContainsKey(aniCtrlName)) {
            //Load len
            PATH_STRUCT path = m_Controllers_Files_Path[aniCtrlName];
            RuntimeAnimatorController aniCtrl = (RuntimeAnimatorController)Resources.Load(path.path, typeof(RuntimeAnimatorController));

            if(aniCtrl == null) {
                LogHandler.Log("Cannot load Animator Controller = " + aniCtrlName);
            }
            else {
                LogHandler.Log("Loaded Animator Controller Name = " + aniCtrlName);
                //Tao moi struct
                ANIMATOR_CONTROLLER_STRUCT newstruct = new ANIMATOR_CONTROLLER_STRUCT();
                newstruct.m_Count = 1;
                newstruct.m_AnimatorController = aniCtrl;
                m_AnimatorControllersPool.Add(aniCtrlName, newstruct);
            }
            return aniCtrl;
        }
        else {
            //Tang so lan reference
            ANIMATOR_CONTROLLER_STRUCT curstruct = m_AnimatorControllersPool[aniCtrlName];
            curstruct.m_Count += 1;
            m_AnimatorControllersPool[aniCtrlName] = curstruct;
            return curstruct.m_AnimatorController;
        }
    }

    /// <summary>
    /// Balances LoadAnimationController. At count zero the controller is unloaded and its entry
    /// removed, so the next request reloads it.
    /// </summary>
    public void UnloadAnimatorController(string aniCtrlName) {
        if(!m_AnimatorControllersPool.ContainsKey(aniCtrlName)) {
            return;
        }

        ANIMATOR_CONTROLLER_STRUCT curstruct = m_AnimatorControllersPool[aniCtrlName];
        curstruct.m_Count -= 1;
        m_AnimatorControllersPool[aniCtrlName] = curstruct;

        if(curstruct.m_Count == 0) {
            //Unload de xoa rac
            Resources.UnloadAsset(curstruct.m_AnimatorController);
            m_AnimatorControllersPool.Remove(aniCtrlName);
        }
    }

    /// <summary>
    /// Drops every cached controller whatever its count, without Resources.UnloadAsset.
    /// </summary>
    public void UnloadAllAnimatorController() {
        m_AnimatorControllersPool.Clear();
    }

    /// <summary>
    /// The object pool methods also call this, so each AddObjectToPool, GetNextObjectFromPool and
    /// RemoveAllObjectInPool call raises the prefab's count by one.
    /// </summary>
    public GameObject GetPrefab(string prefabName) {
        //Kiem tra ton tai prefab data
        if(!m_Prefabs_Files_Path.ContainsKey(prefabName)) {
            LogHandler.LogError("Khong tim thay Prefab name " + prefabName);
            return null;
        }

        //Check Prefab Pool nhu long
        GameObject prefab = null;
        PATH_STRUCT path;

        if(!m_PrefabsPool.ContainsKey(prefabName)) {
            path = m_Prefabs_Files_Path[prefabName];
            prefab = (GameObject)Resources.Load(path.path, typeof(GameObject));

            if(prefab == null) {
                LogHandler.Log("Khong the load Prefab " + prefabName + " &" + m_Prefabs_Files_Path[prefabName].path);
            }
            else {
                LogHandler.Log("Loaded Prefab Name = " + prefab);
                //Tao struct
                PREFAB_STRUCT newstruct = new PREFAB_STRUCT();
                newstruct.m_Count = 1;
                newstruct.m_Prefab = prefab;
                m_PrefabsPool.Add(prefabName, newstruct);
            }
            return prefab;
        }
        else {
            //Tang 
            PREFAB_STRUCT curstruct = m_PrefabsPool[prefabName];
            curstruct.m_Count += 1;
            m_PrefabsPool[prefabName] = curstruct;
            return curstruct.m_Prefab;
        }
    }

    /// <summary>
    /// isForce removes the entry whatever the count. Otherwise the entry is removed once the count
    /// reaches 0 or below. Example: count 2 becomes 1 and is written back, and a second call brings
    /// it to 0 and removes it. Neither path calls Resources.UnloadAsset.
    /// </summary>
    public void UnloadPrefab(string prefabName, bool isForce = false) {
        if(m_PrefabsPool.ContainsKey(prefabName)) {
            PREFAB_STRUCT curstruct = m_PrefabsPool[prefabName];
            curstruct.m_Count -= 1;
            if (isForce || curstruct.m_Count <= 0)
                m_PrefabsPool.Remove(prefabName);
            else m_PrefabsPool[prefabName] = curstruct;
        }
    }

    /// <summary>
    /// Drops every cached prefab whatever its count, without unloading the assets.
    /// </summary>
    public void UnloadAllPrefab() {
        m_PrefabsPool.Clear();
    }

    /// <summary>
    /// Works like GetPrefab but with separate path and pool tables, so the same name can exist as
    /// both a prefab and a particle.
    /// </summary>
    public GameObject GetParticle(string particleName) {
        //Kiem tra ton tai prefab data
        if(!m_Particle_Files_Path.ContainsKey(particleName)) {
            LogHandler.LogError("Khong tim thay Particle name " + particleName);
            return null;
        }

        //Check Prefab Pool nhu long
        GameObject particle = null;
        PATH_STRUCT path;

        if(!m_ParticlePool.ContainsKey(particleName)) {
            path = m_Particle_Files_Path[particleName];
            particle = (GameObject)Resources.Load(path.path, typeof(GameObject));

            if(particle == null) {
                LogHandler.Log("Khong the load particle " + particleName);
            }
            else {
                //Tao struct
                PREFAB_STRUCT newstruct = new PREFAB_STRUCT();
                newstruct.m_Count = 1;
                newstruct.m_Prefab = particle;
                m_ParticlePool.Add(particleName, newstruct);
            }
            return particle;
        }
        else {
            //Tang 
            PREFAB_STRUCT curstruct = m_ParticlePool[particleName];
            curstruct.m_Count += 1;
            m_ParticlePool[particleName] = curstruct;
            return curstruct.m_Prefab;
        }
    }

    /// <summary>
    /// Same rules as UnloadPrefab: isForce or a count at 0 or below removes the entry. Otherwise
    /// the lowered count is written back.
    /// </summary>
    public void UnloadParticle(string prefabName, bool isForce = false) {
        if(m_ParticlePool.ContainsKey(prefabName)) {
            PREFAB_STRUCT curstruct = m_ParticlePool[prefabName];
            curstruct.m_Count -= 1;
            if(curstruct.m_Count <= 0 || isForce) {
                m_ParticlePool.Remove(prefabName);
            }
            else {
                m_ParticlePool[prefabName] = curstruct;
            }
        }
    }

    /// <summary>
    /// Drops every cached particle whatever its count.
    /// </summary>
    public void UnloadAllParticle() {
        m_ParticlePool.Clear();
    }

    /// <summary>
    /// Same load-or-count pattern as GetPrefab: the first successful load is stored with count 1,
    /// and a failed load is not cached.
    /// </summary>
    public Material GetMaterial(string materialName) {
        //Kiem tra ton tai material data
        if(!m_Material_Files_Path.ContainsKey(materialName)) {
            LogHandler.LogError("Khong tim thay Materail name " + materialName);
            return null;
        }

        //Check Material Pool
        Material material = null;
        PATH_STRUCT path;

        if(!m_MaterialPool.ContainsKey(materialName)) {
            path = m_Material_Files_Path[materialName];
            material = (Material)Resources.Load(path.path, typeof(Material));

            if(material == null) {
                LogHandler.Log("Khong the load Material " + materialName + " &" + m_Material_Files_Path[materialName].path);
            }
            else {
                LogHandler.Log("Loaded Material Name = " + material);
                //Tao struct
                MATERIAL_STRUCT newstruct = new MATERIAL_STRUCT();
                newstruct.m_Count = 1;
                newstruct.m_Material = material;
                m_MaterialPool.Add(materialName, newstruct);
            }
            return material;
        }
        else {
            //Tang 
            MATERIAL_STRUCT curstruct = m_MaterialPool[materialName];
            curstruct.m_Count += 1;
            m_MaterialPool[materialName] = curstruct;
            return curstruct.m_Material;
        }
    }

    /// <summary>
    /// At count zero the material is unloaded through Resources.UnloadAsset and its entry removed.
    /// Until then the lowered count is written back.
    /// </summary>
    public void UnloadMaterial(string materialName, bool isForce = false) {
        if(m_MaterialPool.ContainsKey(materialName)) {
            MATERIAL_STRUCT curstruct = m_MaterialPool[materialName];
            curstruct.m_Count -= 1;
            m_MaterialPool[materialName] = curstruct;
            if(curstruct.m_Count == 0) {
                Resources.UnloadAsset(curstruct.m_Material);
                m_MaterialPool.Remove(materialName);
            }
        }
    }

    /// <summary>
    /// Unloads and drops every cached material whatever its count.
    /// </summary>
    public void UnloadAllMaterial() {
        foreach(var kvp in m_MaterialPool) {
            Resources.UnloadAsset(kvp.Value.m_Material);
        }
        m_MaterialPool.Clear();
    }
    #region OBJECT POOL - NEW

    /// <summary>
    /// Load ra objecy vao pool
    /// </summary>
    /// <param name="prefabName"></param>
    /// <param name="total"></param>
    /// <param name="isParticle"></param>
    public void AddObjectToPool(string prefabName, int total, bool isParticle = false) {
        // The prefab is looked up through the Get methods, so the pool is keyed by the instance ID
        // of the cached asset. Repeated calls add more copies to the same list. A total of zero or
        // less creates the list and cursor but no copies.
        GameObject prefab = null;

        if(isParticle) {
            prefab = GetParticle(prefabName);
        }
        else {
            prefab = GetPrefab(prefabName);
        }
        if(prefab != null) {
            AddObjectToPreloadPool(prefab, total);
        }
        else {
            LogHandler.Log("Not found prefab in config");
        }
    }

    /// <summary>
    /// Lay mot object tu pool
    /// </summary>
    /// <param name="prefabName"></param>
    /// <param name="activeObject"></param>
    /// <param name="isParticle"></param>
    /// <returns></returns>
    public GameObject GetNextObjectFromPool(string prefabName, bool activeObject, bool isParticle = false) {
        // Copies are handed out in rotation, and whether a copy is still active is not checked.
        // Example: with 3 copies and cursor 0, calls return copies 0, 1 and 2; after copy 2 the
        // cursor reaches 3 and wraps to 0. If no pool exists for this prefab, the dictionary
        // indexer throws KeyNotFoundException.
        GameObject prefab = null;

        if(isParticle) {
            prefab = GetParticle(prefabName);
        }
        else {
            prefab = GetPrefab(prefabName);
        }

        if(prefab != null) {
            int id = prefab.GetInstanceID();

            // The cursor is read before it is advanced, so the copy returned is the one at the old
            // cursor position. With an empty list the cursor wraps to 0 and indexing throws.
            int currentPoolCursor = Instance.poolCursors[id];
            Instance.poolCursors[id]++;
            if(Instance.poolCursors[id] >= Instance.instantiatedObjects[id].Count) {
                Instance.poolCursors[id] = 0;
            }

            GameObject retrievedObject = Instance.instantiatedObjects[id][currentPoolCursor];
            retrievedObject.SetActive(activeObject);

            return retrievedObject;
        }
        else {
            LogHandler.Log("There is no preload prefab " + prefabName + " load manual!!");
            return null;
        }
    }

    /// <summary>
    /// Huy tat ca object trong pool
    /// </summary>
    /// <param name="prefabName"></param>
    /// <param name="isParticle"></param>
    public void RemoveAllObjectInPool(string prefabName, bool isParticle = false) {
        // The pool for this prefab must exist, or reading instantiatedObjects[id] throws
        // KeyNotFoundException.
        GameObject prefab = null;

        if(isParticle) {
            prefab = GetParticle(prefabName);
        }
        else {
            prefab = GetPrefab(prefabName);
        }

        if(prefab != null) {
            int id = prefab.GetInstanceID();

            int poolCount = instantiatedObjects[id].Count;
            // Going backwards keeps RemoveAt from shifting indices that have not been visited yet.
            for(int i = poolCount - 1; i >= 0; i--) {
                GameObject gm = instantiatedObjects[id][i];
                instantiatedObjects[id].RemoveAt(i);
                Destroy(gm);
            }

            // Both entries are removed so that a later AddObjectToPool starts a new list with its
            // cursor at 0.
            instantiatedObjects.Remove(id);
            poolCursors.Remove(id);
        }
    }

    #endregion

    /// <summary>
    /// Within one type, a duplicate FILE_NAME in the config makes Dictionary.Add throw and stops
    /// LoadResources. A DATA_TYPE value that matches no case is ignored.
    /// </summary>
    private void LoadData(RESOURCE_CONFIGData data) {
        PATH_STRUCT path = new PATH_STRUCT(data.PATH, data.FILE_NAME);
        switch(data.DATA_TYPE) {
            case DATA_TYPE.TEXTURE_FILE:
                m_Texture_Files_Path.Add(data.FILE_NAME, path);
                break;

            case DATA_TYPE.SPRITE_SHEET_FILE:
                m_Sprites_Files_Path.Add(data.FILE_NAME, path);
                // Sprites from a preloaded sheet are stored with count 0, so preloading does not
                // count as a reference.
                if(data.PRELOAD) {
                    LoadSpritesFromSpriteSheet(path.path);
                }
                break;

            case DATA_TYPE.CONTROLLER_FILE:
                m_Controllers_Files_Path.Add(data.FILE_NAME, path);
                break;

            case DATA_TYPE.PREFAB:
                m_Prefabs_Files_Path.Add(data.FILE_NAME, path);
                if(data.PRELOAD) {
                    // Preloading goes through AddObjectToPool, which calls GetPrefab and so loads
                    // the prefab with count 1 before making PRELOAD_COUNT copies.
                    AddObjectToPool(data.FILE_NAME, data.PRELOAD_COUNT);
                }
                break;

            case DATA_TYPE.PARTICLE:
                m_Particle_Files_Path.Add(data.FILE_NAME, path);
                if(data.PRELOAD) {
                    AddObjectToPool(data.FILE_NAME, data.PRELOAD_COUNT, true);
                }
                break;

            case DATA_TYPE.MATERIAL:
                m_Material_Files_Path.Add(data.FILE_NAME, path);
                break;
        }
    }

    /// <summary>
    /// Load Sprite tu Sprirte Sheet it dung khi khong can load het tat ca sprite trong spritesheet
    /// </summary>
    /// <param name="path"></param>
    private void LoadSpritesFromSpriteSheet(string path) {
        // LoadAll returns every sprite stored at the path. When names repeat, whether inside this
        // sheet or with sprites already cached, the first entry wins and later ones are skipped
        // with a log message.
        Sprite[] sprites = Resources.LoadAll<Sprite>(path);
        int totalSprite = sprites.Length;

        if(totalSprite == 0) {
            LogHandler.Log("Cannot sprite from sprite sheet !!" + path);
            return;
        }

        for(int i = 0; i < totalSprite; i++) {
            SPRITE_STRUCT structdata;

            structdata = new SPRITE_STRUCT();
            structdata.m_Count = 0;
            structdata.m_Sprite = sprites[i];
            if(!m_SpritePool.ContainsKey(structdata.m_Sprite.name)) {
                m_SpritePool.Add(sprites[i].name, structdata);
            }
            else {
                LogHandler.Log("Trung sprite name!!");
            }
        }
    }

    /// <summary>
    /// Each copy is deactivated and marked DontDestroyOnLoad, so it survives scene loads until
    /// RemoveAllObjectInPool destroys it. Adding more copies does not reset the cursor.
    /// </summary>
    private void AddObjectToPreloadPool(GameObject sourceObject, int number) {
        int id = sourceObject.GetInstanceID();
        if(!instantiatedObjects.ContainsKey(id)) {
            instantiatedObjects.Add(id, new List<GameObject>());
            poolCursors.Add(id, 0);
        }

        GameObject instantiatedObject;
        for(int i = 0; i < number; i++) {
            instantiatedObject = GameObject.Instantiate(sourceObject);
            instantiatedObject.SetActive(false);
            instantiatedObjects[id].Add(instantiatedObject);
            GameObject.DontDestroyOnLoad(instantiatedObject);
        }
    }

    //PATH STRUCT
    private struct PATH_STRUCT {
        public string path;

        /// <summary>
        /// The full Resources path is the config PATH joined to FILE_NAME: for example "Prefabs"
        /// and "Enemy" give "Prefabs/Enemy".
        /// </summary>
        public PATH_STRUCT(string rootPath, string fileName) {
            path = rootPath + "/" + fileName;
        }
    }

    /// <summary>
    /// Like the other *_STRUCT types, this is a value type. Code that changes m_Count must store
    /// the struct back into its dictionary, as every Get and Unload method does.
    /// </summary>
    private struct ANIMATOR_CONTROLLER_STRUCT {
        public int m_Count;
        public RuntimeAnimatorController m_AnimatorController;
    }

    private struct AUDIOCLIP_STRUCT {
        public int m_Count;
        public AudioClip m_Clip;
    }

    private struct MATERIAL_STRUCT {
        public int m_Count;
        public Material m_Material;
    }

    private struct PREFAB_STRUCT {
        public int m_Count;
        public GameObject m_Prefab;
    }

    private struct SPRITE_STRUCT {
        public int m_Count;
        public Sprite m_Sprite;
    }

    private struct TEXTURE2D_STRUCT {
        public int m_Count;
        public Texture2D m_Texture;
    }
}
