// Stand-in for the Unity engine: AndroidJavaObject and AndroidJavaClass. The Java side is a set of C#
// stand-ins whose namespace and class name are the Java names; calls reach them by reflection.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal Type type;
        internal object instance;

        internal AndroidJavaObject()
        {
        }

        public AndroidJavaObject(string className, params object[] args)
        {
            type = FindClass(className);
            instance = Activator.CreateInstance(type, Unwrap(args));
        }

        internal static Type FindClass(string className)
        {
            Type found = Prefab.FindType(className);
            if (found == null)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + className);
            }
            return found;
        }

        private static object[] Unwrap(object[] args)
        {
            return args.Select(a => a is AndroidJavaObject j ? j.instance : a).ToArray();
        }

        private object Invoke(string methodName, object[] args, bool isStatic)
        {
            BindingFlags flags = BindingFlags.Public | (isStatic ? BindingFlags.Static : BindingFlags.Instance);
            // Overloads are picked by name and argument count only, taking the first match, where
            // Unity also matches the types of the arguments.
            MethodInfo method = type.GetMethods(flags).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method == null)
            {
                throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            }
            object[] values = Unwrap(args);
            ParameterInfo[] parameters = method.GetParameters();
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is IConvertible && parameters[i].ParameterType.IsPrimitive)
                {
                    values[i] = Convert.ChangeType(values[i], parameters[i].ParameterType);
                }
            }
            try
            {
                return method.Invoke(isStatic ? null : instance, values);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        private static T Result<T>(object value)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return value == null ? default(T) : (T)(object)new AndroidJavaObject { type = value.GetType(), instance = value };
            }
            return (T)Convert.ChangeType(value, typeof(T));
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, args, false);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Result<T>(Invoke(methodName, args, false));
        }

        public void CallStatic(string methodName, params object[] args)
        {
            Invoke(methodName, args, true);
        }

        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            FieldInfo field = type.GetField(fieldName, flags);
            // A static property of that name is read when no such field exists, which Unity's
            // GetStatic, reading Java fields only, does not do.
            return Result<T>(field != null ? field.GetValue(null) : type.GetProperty(fieldName, flags).GetValue(null));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
            type = FindClass(className);
        }
    }
}
