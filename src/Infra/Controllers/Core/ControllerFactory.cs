using System;
using System.Linq;

namespace Infra.Controllers.Core
{
    public class ControllerFactory
    {
        /// <summary>
        /// Calls the constructor that takes the given arguments followed by this factory.
        /// </summary>
        public T Create<T>(params object[] args) where T : ControllerBase =>
            (T)Activator.CreateInstance(typeof(T), args.Append(this).ToArray());
    }
}
