// Stand-in for WebActivatorEx, which NuGet does not serve here: the two assembly attributes that
// App_Start/NinjectWebCommon.cs carries, and what runs them: each start method before the
// application starts, each shutdown method when the application's domain unloads.
using System;
using System.Linq;
using System.Reflection;
using System.Web.Compilation;

[assembly: System.Web.PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]
namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class PreApplicationStartMethodAttribute : Attribute
    {
        private readonly MethodInfo method;

        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            method = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        }

        internal void Invoke()
        {
            method.Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ApplicationShutdownMethodAttribute : PreApplicationStartMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            var attributes = BuildManager.GetReferencedAssemblies().Cast<Assembly>()
                .SelectMany(a => a.GetCustomAttributes<PreApplicationStartMethodAttribute>()).ToList();
            foreach (var start in attributes.Where(a => a.GetType() == typeof(PreApplicationStartMethodAttribute)))
                start.Invoke();
            AppDomain.CurrentDomain.DomainUnload += (sender, e) =>
            {
                foreach (var stop in attributes.OfType<ApplicationShutdownMethodAttribute>())
                    stop.Invoke();
            };
        }
    }
}
