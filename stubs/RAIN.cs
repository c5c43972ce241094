// Stand-in for RAIN (the bots' AI plug-in): actions, the AI with its body and working memory, and
// the rig that runs its behaviour tree every Update while enabled. The tree, a RAIN asset in the
// game, is a delegate that the host gives the rig.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RAIN { }
namespace RAIN.Entities { }
namespace RAIN.Animation { }
namespace RAIN.Representation { }
namespace RAIN.Serialization { }
namespace RAIN.Navigation { }
namespace RAIN.Perception { }
namespace RAIN.Perception.Sensors { }
namespace RAIN.Belief { }
namespace RAIN.Minds { }
namespace RAIN.Motor { }

namespace RAIN.Action
{
	[AttributeUsage(AttributeTargets.Class)]
	public class RAINActionAttribute : Attribute { }

	public abstract class RAINAction
	{
		public enum ActionResult { SUCCESS, FAILURE, RUNNING }

		public string actionName;
		public virtual void Start(RAIN.Core.AI ai) { }
		public abstract ActionResult Execute(RAIN.Core.AI ai);
		public virtual void Stop(RAIN.Core.AI ai) { }
	}
}

namespace RAIN.Memory
{
	public class MemoryItem
	{
		internal object value;
		public void SetValue<T>(T newValue) { value = newValue; }
	}

	public class WorkingMemory
	{
		readonly Dictionary<string, MemoryItem> items = new Dictionary<string, MemoryItem>();

		public MemoryItem GetItem(string itemName)
		{
			MemoryItem item;
			if (!items.TryGetValue(itemName, out item)) items[itemName] = item = new MemoryItem();
			return item;
		}

		public T GetItem<T>(string itemName) { object value = GetItem(itemName).value; return value is T ? (T)value : default(T); }
		public void SetItem<T>(string itemName, T value) { GetItem(itemName).SetValue(value); }
	}
}

namespace RAIN.Core
{
	public class AI
	{
		public GameObject Body;
		public RAIN.Memory.WorkingMemory WorkingMemory = new RAIN.Memory.WorkingMemory();
	}

	public class AIRig : UnityEngine.MonoBehaviour
	{
		public AI AI = new AI();
		public Action<AI> tree;

		public static AIRig FindRig(GameObject obj) { return obj.GetComponent<AIRig>(); }

		void Update()
		{
			AI.Body = gameObject;
			if (tree != null) tree(AI);
		}
	}
}
