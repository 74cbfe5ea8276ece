// Stand-in for the Standard Assets control: holds only the PlayerIndex that the scripts read.
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
	public class ThirdPersonUserControl : MonoBehaviour
	{
		// The number in a player's button names, such as 2 in "Red2".
		public int PlayerIndex;
	}
}
