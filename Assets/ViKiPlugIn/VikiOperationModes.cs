using System;
using System.Collections.Generic;

namespace ViKiPlugIn
{
	/// <summary>
	/// The modes the inspector can show for the server; Fly is the mode VikiUnity calls its fly mode.
	/// </summary>
	public enum VikiMode
	{
		Default,
		Fly
	}

	[Serializable]
	public class VikiSwitchRule
	{
		public string Rule;
		public VikiMode Mode;
	}

	[Serializable]
	public class VikiOperationModes
	{
		public VikiMode ChosenVikiMode;
		public List<VikiSwitchRule> SwitchRules = new List<VikiSwitchRule>();
	}
}
