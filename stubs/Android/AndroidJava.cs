// Plain stand-in for Unity's Java bridge (AndroidJavaObject, AndroidJavaClass, AndroidJNI): Java class names
// map to small C# stand-ins (JavaClasses.cs); calls, statics and constructors reach them by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AndroidStandIns;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal static readonly Dictionary<string, Type> Classes = new Dictionary<string, Type>
		{
			["com.androidplugin.savetocam.ImageSaver"] = typeof(ImageSaver),
			["com.unity3d.player.UnityPlayer"] = typeof(UnityPlayer),
			["android.content.Intent"] = typeof(Intent),
		};
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

		internal string className;
		internal object instance; // the Java object's stand-in

		internal AndroidJavaObject(object instance) { this.instance = instance; className = instance.GetType().Name; }
		protected AndroidJavaObject() { }

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			instance = Activator.CreateInstance(Type(), args);
		}

		internal Type Type()
		{
			if (Classes.TryGetValue(className, out var t)) return t;
			throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public void Call(string methodName, params object[] args) { Invoke(instance.GetType(), instance, methodName, args); }

		internal static object Invoke(Type type, object target, string name, object[] args)
		{
			var m = type.GetMethod(name, Any) ?? throw new Exception("java.lang.NoSuchMethodError: " + name);
			return m.Invoke(target, args);
		}

		internal static T Wrap<T>(object r)
		{
			return (T)(object)new AndroidJavaObject(r);
		}

		/// <summary>
		/// Dispose does nothing in this stub, while Unity's releases the reference to the Java
		/// object.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { this.className = className; }

		public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(Type(), null, methodName, args)); }

		public T GetStatic<T>(string fieldName)
		{
			return Wrap<T>(Type().GetField(fieldName).GetValue(null));
		}
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// This stub attaches nothing and just returns 0, where Unity's attaches the calling thread
		/// to the Java VM.
		/// </summary>
		public static int AttachCurrentThread() { return 0; }
	}
}
