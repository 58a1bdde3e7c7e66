// Stand-in for Teigha.Runtime (ODA's CAD engine, not served): the runtime services a host keeps
// alive, the module linker and the small RX object types the callers pass around.
using System;
using System.Collections.Generic;
using Teigha.GraphicsSystem;

namespace Teigha.Runtime
{
    /// <summary>The engine's runtime: drawings can be made only while one is alive.</summary>
    public class Services : IDisposable
    {
        private static int _alive;
        private bool _disposed;

        public Services()
        {
            _alive++;
        }

        internal static bool IsAlive
        {
            get { return _alive > 0; }
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                _alive--;
            }
        }
    }

    /// <summary>An error raised by the engine.</summary>
    public class Exception : System.Exception
    {
        public Exception(string message) : base(message)
        {
        }
    }

    public class RXObject : IDisposable
    {
        public virtual void Dispose()
        {
        }
    }

    /// <summary>A value for a device property.</summary>
    public class RxVariant : RXObject
    {
        public RxVariant(int value)
        {
            Value = value;
        }

        public RxVariant(bool value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    /// <summary>The properties a graphics device offers, by name.</summary>
    public class RxDictionary : RXObject
    {
        private readonly Dictionary<string, RXObject> _values = new Dictionary<string, RXObject>();

        internal RxDictionary(IEnumerable<string> names)
        {
            foreach (var name in names) _values[name] = null;
        }

        public bool Contains(string name)
        {
            return _values.ContainsKey(name);
        }

        public void AtPut(string name, RXObject value)
        {
            if (!_values.ContainsKey(name)) throw new Exception("eKeyNotFound: " + name);
            _values[name] = value;
        }
    }

    public static class SystemObjects
    {
        public static DynamicLinker DynamicLinker { get; } = new DynamicLinker();
    }

    /// <summary>Loads engine modules by file name; the stand-in knows graphics modules (.txv).</summary>
    public class DynamicLinker
    {
        public RXObject LoadModule(string moduleName, bool silent, bool demandLoad)
        {
            if (!Services.IsAlive) throw new Exception("eNotInitializedYet");
            if (!moduleName.EndsWith(".txv", StringComparison.OrdinalIgnoreCase)) throw new Exception("eLoadFailed: " + moduleName);
            return new GsModule(moduleName);
        }
    }
}
