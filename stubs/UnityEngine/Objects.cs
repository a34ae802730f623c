// A plain stand-in for the Unity engine (objects): only the members the game's scripts, the example
// and the tests call.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {

		public string name;

		/// <summary>
		/// Clones the original's game object with every component and its public field values, as a
		/// scene object, and returns the clone's counterpart of the original.
		/// </summary>
		public static Object Instantiate(Object argOriginal, Vector3 argPosition, Quaternion argRotation) {
			GameObject original = ((Component) argOriginal).gameObject;
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.tag = original.tag;
			foreach (Component c in original._components) {
				Component copy = c is Transform ? clone.transform : clone.addComponent(c.GetType());
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
					f.SetValue(copy, f.GetValue(c));
				}
			}
			clone.transform.position = argPosition;
			clone.transform.rotation = argRotation;
			return clone._components[original._components.IndexOf((Component) argOriginal)];
		}

		/// <summary>
		/// Takes effect after the step.
		/// </summary>
		public static void Destroy(GameObject argObject) {
			argObject._destroyed = true;
		}

		/// <summary>
		/// Every scene object's components of type T, in the order they were made.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component {
			List<T> found = new List<T>();
			foreach (GameObject g in Engine._scene) {
				found.AddRange(g.GetComponents<T>());
			}
			return found.ToArray();
		}

	}

	public class GameObject : Object {

		public string tag = "Untagged";
		internal List<Component> _components = new List<Component>();
		internal bool _destroyed;

		/// <summary>
		/// Joins the loaded scene; Engine.prefab makes one outside it.
		/// </summary>
		public GameObject(string argName) {
			name = argName;
			AddComponent<Transform>();
			Engine._scene.Add(this);
		}

		public Transform transform { get { return (Transform) _components[0]; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component {
			return (T) addComponent(typeof(T));
		}

		internal Component addComponent(System.Type argType) {
			Component c = (Component) System.Activator.CreateInstance(argType, true);
			c._gameObject = this;
			_components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			return (T) _components.Find(c => c is T);
		}

		public T[] GetComponents<T>() where T : Component {
			return _components.FindAll(c => c is T).ConvertAll(c => (T) c).ToArray();
		}

		public static GameObject FindGameObjectWithTag(string argTag) {
			return Engine._scene.Find(g => g.tag == argTag);
		}

	}

	public class Component : Object {

		internal GameObject _gameObject;

		public GameObject gameObject { get { return _gameObject; } }
		public Transform transform { get { return _gameObject.transform; } }

		public T GetComponent<T>() where T : Component {
			return _gameObject.GetComponent<T>();
		}

	}

	public class Transform : Component {

		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public void Rotate(Vector3 argAxis, float argAngle, Space argSpace = Space.Self) {
			Quaternion turn = Quaternion.AngleAxis(argAngle, argAxis);
			rotation = argSpace == Space.World ? turn * rotation : rotation * turn;
		}

	}

	public class MonoBehaviour : Component {

		private static Dictionary<(System.Type, string), MethodInfo> _messages = new Dictionary<(System.Type, string), MethodInfo>();
		internal bool _started;

		/// <summary>
		/// Calls the behaviour's own method of that name, private or not, as the engine does.
		/// </summary>
		internal void send(string argMessage) {
			MethodInfo m;
			if (!_messages.TryGetValue((GetType(), argMessage), out m)) {
				m = GetType().GetMethod(argMessage, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				_messages[(GetType(), argMessage)] = m;
			}
			if (m != null) {
				m.Invoke(this, null);
			}
		}

	}

}
