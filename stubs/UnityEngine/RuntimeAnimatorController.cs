// Stands in for the Unity engine: RuntimeAnimatorController (the controller asset, as plain data the host builds: layers, states, transitions, parameters).
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public List<AnimatorControllerLayer> layers = new List<AnimatorControllerLayer>();
		public List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();

		public RuntimeAnimatorController() { }
		public RuntimeAnimatorController(string name) { this.name = name; }

		public AnimatorControllerLayer AddLayer(string name)
		{
			AnimatorControllerLayer l = new AnimatorControllerLayer(name);
			layers.Add(l);
			return l;
		}

		public AnimatorControllerParameter AddParameter(string name, AnimatorControllerParameterType type)
		{
			AnimatorControllerParameter p = new AnimatorControllerParameter(name, type);
			parameters.Add(p);
			return p;
		}
	}
}
