/*
 * An empty subclass that adds nothing to the inherited I2BasePersistentStorage behaviour.
 */
using UnityEngine;

namespace I2.Loc
{
	public class I2CustomPersistentStorage : I2BasePersistentStorage
	{
	}
}
