// Stand-in for xLua (XLua) on the MoonSharp Lua interpreter, which does the real Lua work. As in xLua,
// `require` reads through the loaders added with AddLoader, `CS.Namespace.Type` reaches C# types,
// `typeof(CS.X)` gives a System.Type, and a Lua function is converted wherever C# takes one of the
// delegate types that a [CSharpCallLua] list names, or a UnityAction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using MoonSharp.Interpreter;
using MoonSharp.Interpreter.Interop;
using MoonSharp.Interpreter.Loaders;
using UnityEngine.Events;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        private readonly List<CustomLoader> loaders = new List<CustomLoader>();
        private Script script;

        static LuaEnv()
        {
            // MoonSharp takes the stand-in's UnityEngine for a Unity player and says so while it
            // sets up; the loader it looks for is not used.
            System.IO.TextWriter output = Console.Out;
            Console.SetOut(System.IO.TextWriter.Null);
            Script.WarmUp();
            Console.SetOut(output);
            UserData.RegistrationPolicy = InteropRegistrationPolicy.Automatic;
            foreach (Type type in DelegateTypes())
            {
                Type delegateType = type;
                Script.GlobalOptions.CustomConverters.SetScriptToClrCustomConversion(DataType.Function, delegateType, v => ToDelegate(delegateType, v.Function));
            }
        }

        public LuaEnv()
        {
            script = new Script(CoreModules.Preset_Complete);
            script.Options.ScriptLoader = new Loader(loaders);
            script.Options.DebugPrint = UnityEngine.Debug.Log;
            script.Globals["CS"] = Namespace("");
            script.Globals["typeof"] = (Func<DynValue, Type>)(v => v.UserData.Descriptor.Type);
            var xlua = new Table(script);
            xlua["get_generic_method"] = (Func<DynValue, string, DynValue>)GetGenericMethod;
            script.Globals["xlua"] = xlua;
            Global = new LuaTable(script.Globals);
        }

        /// <summary>
        /// xlua.get_generic_method(CS.T, name)(CS.A, ...) gives a function that calls T.name&lt;A, ...&gt;;
        /// an instance method takes its object first.
        /// </summary>
        private DynValue GetGenericMethod(DynValue type, string methodName)
        {
            MethodInfo generic = type.UserData.Descriptor.Type.GetMethods().First(m => m.Name == methodName && m.IsGenericMethodDefinition);
            return DynValue.FromObject(script, (Func<CallbackArguments, DynValue>)(typeArguments =>
            {
                MethodInfo method = generic.MakeGenericMethod(typeArguments.GetArray().Select(a => a.UserData.Descriptor.Type).ToArray());
                ParameterInfo[] parameters = method.GetParameters();
                return DynValue.FromObject(script, (Func<CallbackArguments, DynValue>)(arguments =>
                {
                    int first = method.IsStatic ? 0 : 1;
                    object target = method.IsStatic ? null : arguments[0].ToObject();
                    object[] values = parameters.Select((p, i) => arguments[first + i].ToObject(p.ParameterType)).ToArray();
                    return DynValue.FromObject(script, method.Invoke(target, values));
                }));
            }));
        }

        public LuaTable Global { get; private set; }

        public void AddLoader(CustomLoader loader)
        {
            loaders.Add(loader);
        }

        public object[] DoString(string chunk, string chunkName = "chunk", LuaTable env = null)
        {
            // env is ignored here and only the chunk's first return value comes back, in a
            // one-element array; xLua runs the chunk in env when one is given and returns every
            // value.
            DynValue result = script.DoString(chunk, null, chunkName);
            return new object[] { result.ToObject() };
        }

        /// <summary>
        /// Does nothing here; xLua's Tick releases the Lua references that collected C# wrappers
        /// had held.
        /// </summary>
        public void Tick()
        {
        }

        public void Dispose()
        {
            // Only drops the script; xLua's Dispose closes the Lua state and throws while C# still
            // holds delegates made from Lua functions.
            script = null;
        }

        private Table Namespace(string prefix)
        {
            var space = new Table(script);
            var meta = new Table(script);
            meta["__index"] = (Func<Table, string, DynValue>)((table, key) =>
            {
                Type type = FindType(prefix + key);
                DynValue value = type != null ? UserData.CreateStatic(type) : DynValue.NewTable(Namespace(prefix + key + "."));
                table.Set(key, value);
                return value;
            });
            space.MetaTable = meta;
            return space;
        }

        private static Type FindType(string fullName)
        {
            IEnumerable<Assembly> loaded = AppDomain.CurrentDomain.GetAssemblies();
            IEnumerable<Assembly> referenced = loaded.SelectMany(a => a.GetReferencedAssemblies()).Select(n => Assembly.Load(n));
            return loaded.Concat(referenced).Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
        }

        /// <summary>
        /// UnityAction, and each delegate type that a static List&lt;Type&gt; marked [CSharpCallLua] names.
        /// </summary>
        private static IEnumerable<Type> DelegateTypes()
        {
            var types = new List<Type> { typeof(UnityAction) };
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try
                {
                    all = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException)
                {
                    continue;
                }
                foreach (FieldInfo field in all.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
                {
                    if (field.IsDefined(typeof(CSharpCallLuaAttribute)) && field.GetValue(null) is IEnumerable<Type> listed) types.AddRange(listed);
                }
            }
            return types.Where(t => typeof(Delegate).IsAssignableFrom(t)).Distinct();
        }

        internal static Delegate ToDelegate(Type delegateType, Closure function)
        {
            MethodInfo invoke = delegateType.GetMethod("Invoke");
            ParameterExpression[] parameters = invoke.GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
            Expression call = Expression.Call(Expression.Constant(new LuaCall(function)), typeof(LuaCall).GetMethod("Call"),
                Expression.Constant(invoke.ReturnType), Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object)))));
            Expression body = invoke.ReturnType == typeof(void) ? (Expression)call : Expression.Convert(call, invoke.ReturnType);
            return Expression.Lambda(delegateType, body, parameters).Compile();
        }

        private class LuaCall
        {
            private readonly Closure function;

            public LuaCall(Closure function)
            {
                this.function = function;
            }

            public object Call(Type returnType, object[] args)
            {
                DynValue result = function.Call(args);
                return returnType == typeof(void) ? null : result.ToObject(returnType);
            }
        }

        private class Loader : ScriptLoaderBase
        {
            private readonly List<CustomLoader> loaders;

            public Loader(List<CustomLoader> loaders)
            {
                this.loaders = loaders;
            }

            public override string ResolveModuleName(string modname, Table globalContext)
            {
                return modname;
            }

            public override bool ScriptFileExists(string name)
            {
                return Read(name) != null;
            }

            public override object LoadFile(string file, Table globalContext)
            {
                byte[] bytes = Read(file);
                if (bytes == null) throw new ScriptRuntimeException("module '" + file + "' not found");
                return Encoding.UTF8.GetString(bytes);
            }

            private byte[] Read(string name)
            {
                foreach (CustomLoader loader in loaders)
                {
                    string path = name;
                    // A path the loader writes back is ignored here; xLua uses it as the loaded
                    // chunk's name.
                    byte[] bytes = loader(ref path);
                    if (bytes != null) return bytes;
                }
                return null;
            }
        }
    }
}
