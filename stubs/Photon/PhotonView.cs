// Stand-in for the networking client's PhotonView (PUN classic): view id, ownership, RPCs and observed-component sync.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using UnityEngine;

public class PhotonView : UnityEngine.MonoBehaviour {
	public int viewID;
	public List<Component> ObservedComponents = new List<Component>();
	internal int ownerId;

	public bool isMine {
		get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.LocalActor; }
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
		PhotonNetwork.RPC(this, methodName, target, parameters ?? new object[0]);
	}

	internal static List<PhotonView> Live() {
		return World.components.OfType<PhotonView>().Where(v => v != null && v.viewID != 0).ToList();
	}

	internal static PhotonView Find(int viewID) {
		return Live().FirstOrDefault(v => v.viewID == viewID);
	}

	internal void Execute(string method, object[] args) {
		bool found = false;
		foreach (Component c in gameObject.GetComponents<Component>()) {
			if (!IsRpc(c.GetType(), method)) continue;
			found = true;
			if (!Messages.Invoke(c, method, args)) Debug.LogError("RPC " + method + " on view " + viewID + ": arguments do not fit");
		}
		if (!found) Debug.LogError("RPC " + method + ": no [PunRPC] method of that name on view " + viewID + " (" + gameObject.name + ")");
	}

	static bool IsRpc(Type type, string method) {
		for (Type t = type; t != null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (m.Name == method && m.IsDefined(typeof(PunRPC), false)) return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only a Transform's position and rotation and an Animator's bool and float parameters are
	/// captured. Other observed components are skipped, where PUN would call their
	/// OnPhotonSerializeView.
	/// </summary>
	internal JsonObject State() {
		JsonObject s = new JsonObject();
		foreach (Component c in ObservedComponents) {
			if (c is Transform t) {
				s["pos"] = Wire.Vec(t.position);
				s["rot"] = Wire.Rot(t.rotation);
			}
			else if (c is Animator a) {
				JsonObject p = new JsonObject();
				foreach (AnimatorControllerParameter ap in a.parameters) {
					p[ap.name] = ap.type == AnimatorControllerParameterType.Bool ? a.GetBool(ap.name) : a.GetFloat(ap.name);
				}
				s["anim"] = p;
			}
		}
		return s;
	}

	internal void ApplyState(JsonObject s) {
		foreach (Component c in ObservedComponents) {
			if (c is Transform t && s["pos"] != null) {
				t.position = Wire.ToVec(s["pos"]);
				t.rotation = Wire.ToRot(s["rot"]);
			}
			else if (c is Animator a && s["anim"] != null) {
				foreach (KeyValuePair<string, JsonNode> p in s["anim"].AsObject()) {
					if (p.Value.GetValueKind() == System.Text.Json.JsonValueKind.Number) a.SetFloat(p.Key, (float)p.Value);
					else a.SetBool(p.Key, (bool)p.Value);
				}
			}
		}
	}
}

// Typed values on the wire: [code, value], code i/f/s/b/n.
static class Wire {
	internal static JsonArray Vec(Vector3 v) {
		return new JsonArray(v.x, v.y, v.z);
	}

	internal static JsonArray Rot(Quaternion q) {
		return new JsonArray(q.x, q.y, q.z, q.w);
	}

	internal static Vector3 ToVec(JsonNode n) {
		return new Vector3((float)n[0], (float)n[1], (float)n[2]);
	}

	internal static Quaternion ToRot(JsonNode n) {
		return new Quaternion((float)n[0], (float)n[1], (float)n[2], (float)n[3]);
	}

	internal static JsonArray Args(object[] args) {
		JsonArray a = new JsonArray();
		foreach (object o in args) a.Add(Arg(o));
		return a;
	}

	internal static object[] FromArgs(JsonArray a) {
		return a.Select(FromArg).ToArray();
	}

	/// <summary>
	/// Only null, int, float, string and bool are accepted here. PUN also sends types such as
	/// Vector3 and Quaternion, which throw in this stub.
	/// </summary>
	static JsonArray Arg(object o) {
		switch (o) {
			case null: return new JsonArray("n", null);
			case int i: return new JsonArray("i", i);
			case float f: return new JsonArray("f", f);
			case string s: return new JsonArray("s", s);
			case bool b: return new JsonArray("b", b);
		}
		throw new ArgumentException("RPC argument type not supported: " + o.GetType());
	}

	static object FromArg(JsonNode n) {
		string code = (string)n[0];
		JsonNode v = n[1];
		switch (code) {
			case "n": return null;
			case "i": return (int)v;
			case "f": return (float)v;
			case "s": return (string)v;
		}
		return (bool)v;
	}
}
