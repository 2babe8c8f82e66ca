// Stand-in for the engine's scripting base (UnityEngine): MonoBehaviour, coroutines started by name, InvokeRepeating, messages called by method name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(string methodName, object value) { return World.StartCoroutine(this, methodName, value); }

		/// <summary>Stops every coroutine that this behaviour started under that name.</summary>
		public void StopCoroutine(string methodName) { World.StopCoroutines(this, methodName); }

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			// The repeat rate is not checked here; Unity throws when repeatRate is not above a
			// small positive limit.
			World.invocations.Add(new Invocation(this, methodName, time, repeatRate));
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string name;
		internal readonly IEnumerator routine;
		internal bool done;
		internal int resumeFrame;
		internal double resumeTime;

		internal Coroutine(MonoBehaviour owner, string name, IEnumerator routine)
		{
			this.owner = owner;
			this.name = name;
			this.routine = routine;
		}
	}

	sealed class Invocation
	{
		internal readonly MonoBehaviour owner;
		internal readonly string name;
		internal readonly float rate;
		internal readonly int firstFrame;
		internal double due;

		internal Invocation(MonoBehaviour owner, string name, float delay, float rate)
		{
			this.owner = owner;
			this.name = name;
			this.rate = rate;
			due = World.time + delay;
			firstFrame = World.NextFrame;
		}
	}

	/// <summary>Calls script methods by name, private ones included, as the engine's messages do.</summary>
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> found = new Dictionary<(Type, string), MethodInfo[]>();
		static readonly Dictionary<(Type, string), MethodInfo> plain = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Methods of that name on the type and its bases, stopping at the engine's own base classes.</summary>
		internal static MethodInfo[] Find(Type type, string name)
		{
			if (found.TryGetValue((type, name), out MethodInfo[] methods))
				return methods;
			var list = new List<MethodInfo>();
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(flags))
					if (m.Name == name && !list.Any(k => SameParameters(k, m)))
						list.Add(m);
			return found[(type, name)] = list.ToArray();
		}

		static bool SameParameters(MethodInfo a, MethodInfo b)
		{
			return a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
		}

		/// <summary>The parameterless method of that name, or null.</summary>
		internal static MethodInfo Parameterless(Type type, string name)
		{
			if (!plain.TryGetValue((type, name), out MethodInfo m))
				plain[(type, name)] = m = Find(type, name).FirstOrDefault(x => x.GetParameters().Length == 0);
			return m;
		}

		internal static bool Invoke(Component target, string method, object[] args)
		{
			if (!(target is MonoBehaviour))
				return false;
			bool called = false;
			// Every overload of that name whose parameters fit is called, including a
			// parameterless one even when a value is passed, so one script can get the message
			// more than once; Unity calls a single method per script.
			foreach (MethodInfo m in Find(target.GetType(), method))
			{
				ParameterInfo[] ps = m.GetParameters();
				object[] callArgs = null;
				if (ps.Length > 0 && !Fit(ps, args, out callArgs))
					continue;
				Call(m, target, callArgs);
				called = true;
			}
			return called;
		}

		static bool Fit(ParameterInfo[] ps, object[] args, out object[] converted)
		{
			converted = new object[ps.Length];
			if (args.Length != ps.Length)
				return false;
			for (int i = 0; i < ps.Length; i++)
				if (!TryConvert(args[i], ps[i].ParameterType, out converted[i]))
					return false;
			return true;
		}

		/// <summary>Converts as C# would implicitly (int to ObscuredInt, ObscuredFloat to float ...) or by Convert.ChangeType.</summary>
		internal static bool TryConvert(object value, Type to, out object result)
		{
			result = value;
			if (value == null)
				return !to.IsValueType;
			if (to.IsInstanceOfType(value))
				return true;
			Type from = value.GetType();
			foreach (MethodInfo m in from.GetMethods(BindingFlags.Public | BindingFlags.Static).Concat(to.GetMethods(BindingFlags.Public | BindingFlags.Static)))
			{
				if (m.Name != "op_Implicit")
					continue;
				Type p = m.GetParameters()[0].ParameterType;
				if (m.ReturnType == to && p != to && TryConvert(value, p, out object inner))
				{
					result = m.Invoke(null, new[] { inner });
					return true;
				}
				if (p == from && m.ReturnType != to && TryConvert(m.Invoke(null, new[] { value }), to, out result))
					return true;
			}
			if (value is IConvertible && (to.IsPrimitive || to == typeof(string)))
			{
				try
				{
					result = Convert.ChangeType(value, to, CultureInfo.InvariantCulture);
					return true;
				}
				catch (Exception)
				{
				}
			}
			return false;
		}

		/// <summary>Invokes, letting the script's own exception through.</summary>
		internal static object Call(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}
	}
}
