/*
 * Base class for dockable components. Awake registers each instance with Dock, and the dock later
 * calls InitializeModule, then LaunchModule only for modules whose Initialization returned true. A
 * subclass declares its dependencies by filling the protected type lists and may publish
 * interfaces through RegisterInterfaces. Initialization checks those declarations against the dock
 * and caches found module instances for requiredModule and optionalModule. UpdateParameters
 * returns whatever DoUpdateParameters leaves in dicUpdates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DockStation
{
    public class Module : MonoBehaviour
    {
        /// <summary>
        /// Each listed interface type must have at least one module registered for it through
        /// RegisterInterfaces, or initialization fails.
        /// </summary>
        protected List<Type> lstRequiredInterfacesModules; // required modules by interface type.
        /// <summary>
        /// Missing entries here only produce a warning.
        /// </summary>
        protected List<Type> lstOptionalInterfacesModules; // optional modules by interface type.

        [Header("ENABLE DEBUG INFO")]
        [SerializeField] protected bool debugMode = false; // show information about module work.
        /// <summary>
        /// Matched by exact runtime type, not by subclass, through Dock.CheckModuleOnBoard.
        /// </summary>
        protected List<Type> lstRequiredModuls; // required module that must be docked to function properly.

        /// <summary>
        /// Filled during Initialization with the dock's instances for lstRequiredModuls and read by
        /// requiredModule.
        /// </summary>
        private List<Module> lstRequiredModulsInsts;

        protected List<Type> lstOptionalModuls; // optional modules that may be docked before launch.
        /// <summary>
        /// Holds only those optional modules that were found, and is read by optionalModule.
        /// </summary>
        private List<Module> lstOptionalModulsInsts;

        /// <summary>
        /// Set only by InitializeModule; Dock reads it through IsInitialized to decide whether to
        /// launch.
        /// </summary>
        protected bool bInitialized; // true if module successfully initialized.
        /// <summary>
        /// Maps a group name to named values; the base class only resets it to an empty map.
        /// </summary>
        protected Dictionary<string, Dictionary<string, object>> dicUpdates;

        /// <summary>
        /// Gets the module name.
        /// </summary>
        public string Name { get { return GetType().Name; } }

        /// <summary>
        /// Gets whether the module has been initialized.
        /// </summary>
        public bool IsInitialized { get { return bInitialized; } }
        /// <summary>
        /// Overrides must call base.Awake first, because the lists are created here and would be
        /// null for any entries a subclass adds before it.
        /// </summary>
        protected virtual void Awake()
        {
            lstRequiredInterfacesModules = new List<Type>();
            lstOptionalInterfacesModules = new List<Type>();

            lstRequiredModuls = new List<Type>();
            lstRequiredModulsInsts = new List<Module>();
            lstOptionalModuls = new List<Type>();
            lstOptionalModulsInsts = new List<Module>();
            // Registration needs Dock's static instance to exist already, since
            // Dock.RegistrateModule reads its fields without a null check.
            Dock.RegistrateModule(this);
        }

        /// <summary>
        /// Each call rebuilds the map through DoUpdateParameters and returns the resulting field.
        /// </summary>
        public Dictionary<string, Dictionary<string, object>> UpdateParameters()
        {
            DoUpdateParameters();

            return dicUpdates;
        }

        /// <summary>
        /// Загрузка параметров модуля.
        /// </summary>
        protected virtual void DoUpdateParameters()
        {
            dicUpdates = new Dictionary<string, Dictionary<string, object>>();
        }

        /// <summary>
        /// Turns both a false result and an exception from Initialization into a failed state, so a
        /// throwing override stops LaunchModule instead of reaching Dock.
        /// </summary>
        public void InitializeModule()
        {
            bool init = false;
            try
            {
                init = Initialization();
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message + "\n" + e.TargetSite + "\n");
            }
            // Assigned after the try block, so an exception leaves init false rather than the
            // previous value.
            bInitialized = init;

            if (init == true)
                Debug.Log("Module " + Name + ": Initialization Completed!", gameObject);
            else
                Debug.LogError("Module " + Name + ": Initialization Failed.", gameObject);
        }

        /// <summary>
        /// Метод запуска модуля.
        /// </summary>
        public virtual void LaunchModule()
        {
        }

        /// <summary>
        /// Initialized module.
        /// </summary>
        /// <returns>Return true if module successfully initialized.</returns>
        protected virtual bool Initialization()
        {
            // Starts true and is ANDed with each required check, so a single missing requirement
            // gives false while every missing one is still logged.
            bool initiated = true;

            foreach (var item in lstRequiredInterfacesModules)
            {
                bool interfaceInBoard = Dock.CheckModuleWithInterfaceOnBoard(item);
                if (interfaceInBoard == false)
                    Debug.LogErrorFormat("Module {0}: Required interface module \"{1}\" is missing in DockStation.", Name, item.Name);
                initiated &= interfaceInBoard;
            }

            foreach (var item in lstOptionalInterfacesModules)
            {
                bool interfaceInBoard = Dock.CheckModuleWithInterfaceOnBoard(item);
                if (interfaceInBoard == false)
                    Debug.LogWarningFormat("Module {0}: Optional interface module \"{1}\" is missing in DockStation.", Name, item.Name);
            }

            // A missing required module is logged only as a warning, but it still fails
            // initialization through the AND below.
            foreach (var item in lstRequiredModuls)
            {
                bool moduleOnBoard = Dock.CheckModuleOnBoard(item);
                if (moduleOnBoard == false)
                    Debug.LogWarning("Module " + Name + ": Required module \"" + item.Name + "\" is missing in DockStation.");
                else
                    lstRequiredModulsInsts.Add((Module)Dock.GetModule(item));
                initiated &= moduleOnBoard;
            }

            // Optional modules that are absent are skipped silently, and optionalModule then
            // reports false for them.
            foreach (var item in lstOptionalModuls)
            {
                if (Dock.CheckModuleOnBoard(item))
                    lstOptionalModulsInsts.Add((Module)Dock.GetModule(item));
            }

            return initiated;
        }

        /// <summary>
        /// msg is used as a format string with Name prepended, so literal braces in msg must be
        /// doubled when args are used.
        /// </summary>
        protected void DebugMessage(string msg, params object[] args)
        {
            if (debugMode)
                Debug.Log(string.Format("[DebugMode] " + Name + ": " + msg, args), gameObject);
        }

        /// <summary>
        /// Other modules only see these interfaces once this runs, so it must happen before their
        /// Initialization checks, for example in Awake.
        /// </summary>
        protected void RegisterInterfaces(params Type[] interfacesTypes)
        {
            Dock.RegistrateInterfaces(interfacesTypes, this);
        }

        protected T GetModuleWithInterface<T>(string moduleName = "")
        {
            return Dock.GetModuleWithInterface<T>(this, moduleName);
        }

        /// <summary>
        /// Queries the dock on every call and matches the exact runtime type, returning default
        /// when none is found.
        /// </summary>
        protected T connectedModule<T>()
        {
            return Dock.GetModule<T>();
        }

        /// <summary>
        /// Reads only the cache built in Initialization, so it returns default before
        /// initialization or when T was not in lstRequiredModuls.
        /// </summary>
        protected T requiredModule<T>()
        {
            T module = default(T);
            foreach (var item in lstRequiredModulsInsts)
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
        /// The return value tells whether the module is present, so callers need not compare module
        /// with default.
        /// </summary>
        protected bool optionalModule<T>(out T module)
        {
            bool result = false;

            module = default(T);
            foreach (var item in lstOptionalModulsInsts)
            {
                if (item.GetType() == typeof(T))
                {
                    module = (T)(object)item;
                    result = true;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// With a manager, the click fires the named event and action is one of its listeners;
        /// without one, action is wired straight to the button.
        /// </summary>
        protected void TryRegisterButtonEventInMenuManager(IMenuManager menuManager, string eventName, Button button, UnityEngine.Events.UnityAction action)
        {
            if (menuManager != null)
            {
                menuManager.RegistrateEvent(eventName, this);
                menuManager.AttachEventToButton(eventName, button);
                menuManager.SubscribeOnEvent(eventName, action, this);
            }
            else
                button.onClick.AddListener(action);
        }
    }
}
