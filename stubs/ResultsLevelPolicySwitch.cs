// Stand-in for the framework that hosts these components: its configuration switch for the
// publishing level.
using System.Collections.Generic;

using Agilent.TMFramework.ResultsManagement;

namespace Agilent.TMFramework.Configuration
{
	/// <summary>
	/// The results level set for a category and name. Every switch reads and writes one table,
	/// so all switches of the same category and name share their level; unset, the level is All.
	/// </summary>
	public class ResultsLevelPolicySwitch
	{
		private static Dictionary<string, ResultsLevel> s_levels = new Dictionary<string, ResultsLevel>();
		private string m_key;

		public ResultsLevelPolicySwitch(string category, string name)
		{
			m_key = category + "/" + name;
		}

		public ResultsLevel Level
		{
			get
			{
				ResultsLevel level;
				return s_levels.TryGetValue(m_key, out level) ? level : ResultsLevel.All;
			}
			set { s_levels[m_key] = value; }
		}
	}
}
