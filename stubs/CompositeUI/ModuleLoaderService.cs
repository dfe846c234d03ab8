// Stand-in for the module loader of the Composite UI Application Block
// (Microsoft.Practices.CompositeUI.Services), written from its callers.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Microsoft.Practices.CompositeUI.Services
{
	/// <summary>
	/// Loads modules from assemblies into a work item.
	/// </summary>
	public class ModuleLoaderService
	{
		/// <summary>
		/// Registers every [Service] class of the assemblies in workItem.Services and builds them
		/// (one service may depend on another: each is built when first asked for), then builds each
		/// ModuleInit subclass in the work item and calls its Load.
		/// </summary>
		public void Load(WorkItem workItem, params Assembly[] assemblies)
		{
			List<Type> registered = new List<Type>();
			List<Type> modules = new List<Type>();
			foreach (Assembly assembly in assemblies)
			{
				foreach (Type type in assembly.GetTypes())
				{
					if (!type.IsClass || type.IsAbstract || type.ContainsGenericParameters)
						continue;
					ServiceAttribute service = (ServiceAttribute)Attribute.GetCustomAttribute(type, typeof(ServiceAttribute), false);
					if (service != null)
					{
						Type registerAs = service.RegisterAs ?? type;
						workItem.Services.AddOnDemand(type, registerAs);
						registered.Add(registerAs);
					}
					if (type.IsSubclassOf(typeof(ModuleInit)))
						modules.Add(type);
				}
			}
			foreach (Type registerAs in registered)
				workItem.Services.Get(registerAs);
			foreach (Type module in modules)
				((ModuleInit)workItem.Items.AddNew(module)).Load();
		}
	}
}
