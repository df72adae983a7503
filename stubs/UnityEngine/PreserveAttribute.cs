// Stand-in for Unity's UnityEngine.Scripting.PreserveAttribute (the engine is not on this machine): Unity's marker that
// keeps code from being stripped. It is here so that `using UnityEngine.Scripting;` in the game resolves.
using System;

namespace UnityEngine.Scripting
{
	[AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Enum | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Interface | AttributeTargets.Delegate, Inherited = false)]
	public class PreserveAttribute : Attribute
	{
	}
}
