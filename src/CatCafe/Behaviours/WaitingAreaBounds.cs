/*
 * Inherits every bounds query from WorldBounds unchanged and adds no members of its own.
 */
using UnityEngine;

namespace CatCafe.Behaviours
{
	public class WaitingAreaBounds : WorldBounds
	{

	}
}
