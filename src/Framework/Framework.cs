/*
 * Routes string-named actions between modules. Register reads the ModuleAttribute on a module's
 * class and files the module under that name in one process-wide collection, and callers fetch it
 * by name and call PerformAction. BaseClass dispatches the action string to a handler its subclass
 * added, and Global holds static state that every module sees.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.Client.Framework.Attributes;

namespace PELDEBEX.Client.Framework
{
    public interface IModule
    {
        EventArgs PerformAction(string action, object sender, EventArgs e);
    }

    public abstract class BaseClass : IModule
    {
        /// <summary>
        /// Keyed by action string with the default case-sensitive comparer.
        /// </summary>
        private readonly Dictionary<string, Func<string, object, EventArgs, EventArgs>> _handlers = new();

        public virtual void RegisterHandlers()
        {
        }

        /// <summary>
        /// A disabled action is never stored, so performing it later fails like an unknown one;
        /// adding the same action again replaces the earlier handler.
        /// </summary>
        protected void AddSupportedAction(string action, Func<string, object, EventArgs, EventArgs> handler, bool enabled)
        {
            if (enabled)
            {
                _handlers[action] = handler;
            }
        }

        public EventArgs PerformAction(string action, object sender, EventArgs e)
        {
            // An action with no stored handler makes the dictionary throw KeyNotFoundException;
            // the handler also receives the action string.
            return _handlers[action](action, sender, e);
        }
    }

    public sealed class ModuleInfo
    {
        public IModule PrimaryModule { get; set; }
    }

    public sealed class ModuleInfoCollection
    {
        /// <summary>
        /// Created once per process, so the program and every test share the same registrations.
        /// </summary>
        private static readonly ModuleInfoCollection _moduleInfoCollection = new();
        private readonly Dictionary<string, ModuleInfo> _modules = new();

        public static ModuleInfoCollection InstanceOf()
        {
            return _moduleInfoCollection;
        }

        public ModuleInfo this[string name] => _modules[name];

        public void Register(IModule module)
        {
            // The module's class must carry ModuleAttribute; without it the cast yields null and
            // reading Name throws NullReferenceException.
            ModuleAttribute attribute = (ModuleAttribute)Attribute.GetCustomAttribute(module.GetType(), typeof(ModuleAttribute));
            // A second module under the same name replaces the first, so the latest registration
            // receives that name's calls.
            _modules[attribute.Name] = new ModuleInfo { PrimaryModule = module };
        }
    }
}

namespace PELDEBEX.Client.Framework.Attributes
{
    public sealed class ModuleAttribute(string name) : Attribute
    {
        public string Name { get; } = name;
    }
}

namespace PELDEBEX.Client.Framework.Default.EventArgs
{
    public class ParameterEventArgs<T>(T parameter) : System.EventArgs
    {
        public T Parameter { get; } = parameter;
    }
}

namespace PELDEBEX.Client.Global
{
    public static class Global
    {
        public static Guid LoginUserId { get; set; }
        public static bool IsViewingSharedCalendar { get; set; }
    }

    public static class GlobalModuleNames
    {
        public const string UserInformation = "UserInformation.Modules.UserInformation";
    }

    public static class GlobalActionNames
    {
        public const string UserInformationSetUserID = nameof(UserInformationSetUserID);
        public const string UserInformationOpenModule = nameof(UserInformationOpenModule);
    }
}
