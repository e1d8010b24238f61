/*
 * Pairs an enemy theme type with its display name.
 */
using UnityEngine;

public class EnemyThemeData
{
	public EnemyThemeEnum		type;
	public string						name;

	public EnemyThemeData(EnemyThemeEnum aType, string aName)
	{
		this.type			= aType;
		this.name			= aName;
	}
}
