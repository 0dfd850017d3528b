using System;
using System.Collections.Generic;
using UnityEngine;

namespace DockStation
{
    /// <summary>
    /// A docking station for modules.
    /// </summary>
    public class Dock : MonoBehaviour
    {
        #region Singleton
        static Dock instance;
        #endregion

        #region variables
        List<Module> lstModules; // all registered modules onto dock station.
        Dictionary<Type, List<Module>> dicModulesInterfaces; // modules that provide functionality for their interface types.
        #endregion

        #region methods
        // Registrate the module in the dock station.
        public static void RegistrateModule(Module module)
        {
            if (instance.lstModules.Contains(module))
            {
                Debug.LogError("Module " + module.Name + " is alredy registered!");
                return;
            }
            instance.lstModules.Add(module);
        }

        // Check the presence of the module of the type being checked within the docking station.
        public static bool CheckModuleOnBoard(Type moduleType)
        {
            foreach (var item in instance.lstModules)
            {
                if (item.GetType() == moduleType)
                    return true;
            }
            return false;
        }

        // Checks the module with the required interface for existence.
        public static bool CheckModuleWithInterfaceOnBoard(Type interfaceType)
        {
            return instance.dicModulesInterfaces.ContainsKey(interfaceType);
        }
        #endregion

        #region behaviour
        private void Awake()
        {
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            else
                // инициализация единственного экземпляра общего менеджера
                instance = this;
            DontDestroyOnLoad(gameObject);

            InitializeDock();
        }

        private void Start()
        {
            InitializeModules();
            LaunchModules();
        }
        #endregion

        #region docking modules
        /// <summary>
        /// Initialize docking module.
        /// </summary>
        private void InitializeDock()
        {
            lstModules = new List<Module>();
            dicModulesInterfaces = new Dictionary<Type, List<Module>>();
            Debug.Log("DockStation: Initialization Completed!" +
                "\nПриятного использования док-станции!", gameObject);

            Debug.LogWarning("DockStation: Важно! Сейчас подразумевается, что модули подключаются в единственном экземпляре." +
                " Иначе непредсказуемо!");
        }

        /// <summary>
        /// Initialize all docked module.
        /// </summary>
        private void InitializeModules()
        {
            Debug.Log("DockStation: Start modules initialization." +
                "\n====================================================================== ", gameObject);

            foreach (var itemModule in lstModules)
            {
                itemModule.InitializeModule();
            }

            Debug.Log("DockStation: Modules initialazed." +
                "\n=============================================================================== ", gameObject);
        }

        /// <summary>
        /// Launch modules that were successfully initialized.
        /// </summary>
        private void LaunchModules()
        {
            Debug.Log("DockStation: Launch modules." +
                "\n================================================================================ ", gameObject);

            foreach (var itemModule in lstModules)
            {
                if (itemModule.IsInitialized)
                    itemModule.LaunchModule();

                Debug.Log(" >>> Module " + itemModule.Name + " – " + (itemModule.IsInitialized ? string.Empty : "NOT ") + "Launched!", gameObject);
            }

            Debug.Log("DockStation: Modules launched." +
                "\n=============================================================================== ", gameObject);
        }

        /// <summary>
        /// Returns a module of the specified type if it is registered.
        /// </summary>
        /// <typeparam name="T">Type of need module</typeparam>
        /// <returns>Module with required type.</returns>
        public static T GetModule<T>()
        {
            T module = default(T);
            foreach (var item in instance.lstModules)
            {
                if (item.GetType() == typeof(T))
                {
                    module = (T)(object)item;
                    break;
                }
            }
            return module;
        }

        /// <summary>
        /// Returns a module of the specified type if it is registered.
        /// </summary>
        /// <param name="moduleType">Type of need module</param>
        /// <returns>Module with required type.</returns>
        public static object GetModule(Type moduleType)
        {
            object module = null;
            foreach (var item in instance.lstModules)
            {
                if (item.GetType() == moduleType)
                {
                    module = item;
                    break;
                }
            }
            return module;
        }

        /// <summary>
        /// Registers the interfaces of a module.
        /// </summary>
        /// <param name="interfacesTypes">Interface types of register.</param>
        /// <param name="module">Module that wants to register.</param>
        public static void RegistrateInterfaces(Type[] interfacesTypes, Module module)
        {
            Debug.Log(module.GetType().Name + " is registered.", module);
            foreach (var itemInterfaceType in interfacesTypes)
            {
                if (!instance.dicModulesInterfaces.ContainsKey(itemInterfaceType))
                {
                    instance.dicModulesInterfaces.Add(itemInterfaceType, new List<Module>());
                }
                instance.dicModulesInterfaces[itemInterfaceType].Add(module);
            }
        }

        /// <summary>
        /// Returns a module implementing the specified interface if it is registered.
        /// </summary>
        /// <typeparam name="T">The interface that the module being requested must implement.</typeparam>
        /// <param name="moduleName">The name of the module being requested (optional).</param>
        /// <returns>Module with required interface.</returns>
        public static T GetModuleWithInterface<T>(Module sender, string moduleName = "")
        {
            T module = default(T);
            List<Module> listModules = GetListModulesWithInterface<T>();

            if (listModules.Count > 0)
            {
                if (string.IsNullOrEmpty(moduleName))
                {
                    module = (T)(object)listModules[0];
                    if (listModules.Count > 1)
                    {
                        string msg = "По запросу возвращён модуль " + module.GetType().Name +
                            ", но кроме него интерфейс " + typeof(T).Name + " есть так же у других модулей: ";
                        for (int i = 1; i < listModules.Count; i++)
                        {
                            msg += listModules[i].GetType().Name;
                            if (i + 1 < listModules.Count)
                                msg += ", ";
                        }
                        msg += ".";

                        Debug.LogWarning(msg, sender);
                    }
                }
                else
                {
                    foreach (var item in listModules)
                    {
                        if (item.GetType().Name == moduleName)
                            return (T)(object)item;
                    }

                    Debug.LogError("Module with interface " + typeof(T).Name + " and name " + moduleName + "not registered.", sender);
                }
            }
            return module;
        }

        /// <summary>
        /// Returns modules that implement this interface.
        /// </summary>
        /// <typeparam name="T">The interface that the module being requested must implement.</typeparam>
        /// <returns></returns>
        public static List<Module> GetListModulesWithInterface<T>()
        {
            List<Module> lstModules = new List<Module>();
            if (instance.dicModulesInterfaces.ContainsKey(typeof(T)))
            {
                lstModules = instance.dicModulesInterfaces[typeof(T)];
            }

            return lstModules;
        }
        #endregion
    }
}
