// Stand-in for Ninject and Ninject.Web.Common, which NuGet does not serve here, with the members
// that App_Start/NinjectWebCommon.cs calls. The kernel builds bound types, and unbound concrete
// classes, by constructor injection; once the bootstrapper is initialized, MVC creates its
// controllers (and whatever else it asks its dependency resolver for) through the kernel.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;

namespace Ninject
{
    public interface IContext { }

    public interface IKernel : IDisposable
    {
        Binding<T> Bind<T>();
        object TryGet(Type service);
    }

    public class Binding<T>
    {
        private readonly StandardKernel kernel;

        internal Binding(StandardKernel kernel)
        {
            this.kernel = kernel;
        }

        public void To<TImplementation>() where TImplementation : T
        {
            kernel.bindings[typeof(T)] = context => kernel.TryGet(typeof(TImplementation));
        }

        public void ToMethod(Func<IContext, T> method)
        {
            kernel.bindings[typeof(T)] = context => method(context);
        }
    }

    public class StandardKernel : IKernel, IContext
    {
        internal readonly Dictionary<Type, Func<IContext, object>> bindings = new Dictionary<Type, Func<IContext, object>>();

        public Binding<T> Bind<T>()
        {
            return new Binding<T>(this);
        }

        // A bound service as its binding makes it; an unbound concrete class through its widest
        // constructor, each parameter resolved in turn; null for what cannot be built.
        public object TryGet(Type service)
        {
            Func<IContext, object> binding;
            if (bindings.TryGetValue(service, out binding))
                return binding(this);
            if (service.IsAbstract)
                return null;
            var constructor = service.GetConstructors().OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            return constructor?.Invoke(constructor.GetParameters().Select(p => TryGet(p.ParameterType)).ToArray());
        }

        public void Dispose()
        {
            bindings.Clear();
        }
    }
}

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel
        {
            get { return kernel; }
        }

        public void Initialize(Func<IKernel> createKernel)
        {
            kernel = createKernel();
            DependencyResolver.SetResolver(service => kernel.TryGet(service), service => Enumerable.Empty<object>());
        }

        public void ShutDown()
        {
            kernel.Dispose();
        }
    }

    public class NinjectHttpModule : IHttpModule
    {
        public void Init(HttpApplication context) { }

        public void Dispose() { }
    }

    public class OnePerRequestHttpModule : NinjectHttpModule { }

    public class HttpApplicationInitializationHttpModule : NinjectHttpModule { }
}
