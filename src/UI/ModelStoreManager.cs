using CALRIBEX.LANVARO.UI.Control.Attribute;

namespace CALRIBEX.LANVARO.UI
{
    /// <summary>
    /// Provides a class which responsible for the storage of models on the client. It keeps models between requests. (Table: ModelStore) 
    /// Loads its script at order 4, after the Manager.js base script at order 1.
    /// </summary>
    [ScriptReference("~/Scripts/ModelStoreManager.js", Order = 4)]
    public class ModelStoreManager : Manager
    {
        public ModelStoreManager()
            : base()
        {

        }
    }

    /// <summary>
    /// Client-side manager backed by EntityStoreTransaction.js.
    /// </summary>
    [ScriptReference("~/Scripts/EntityStoreTransaction.js", Order = 4)]
    public class EntityManager : Manager
    {
        public EntityManager()
            : base()
        {

        }
    }

}
