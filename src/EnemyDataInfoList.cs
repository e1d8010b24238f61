/*
 * Holds named, typed values for display. Each subclass of the abstract item stores one value (a
 * bool, a number or a color) and sets its own type tag. Every subclass answers all of the getters:
 * the ones that don't match its kind return a fixed default (0, false or white). That lets callers
 * read any item through the base class without casting. EnemyDataVarListItem separately pairs a
 * name and a var string with a numeric value.
 */
using UnityEngine;

public abstract class EnemyDataInfoListItem{
	public string name;
	public EnemyDataInfoListEnum type;
	public abstract string DisplayString();
	public abstract float GetNumber();
	public abstract bool GetBool();
	public abstract Vector4 GetColor();
}
public class EnemyDataInfoListItemBool : EnemyDataInfoListItem{
	public bool value;
	public EnemyDataInfoListItemBool(string aName, bool aValue){
		name = aName;
		type = EnemyDataInfoListEnum.Bool;
		value = aValue;
	}
	public override string DisplayString(){
		// Renders as name:ON or name:OFF; for example, name "X" holding true gives "X:ON".
		return name + ":" + (value ? "ON" : "OFF");
	}
	public override float GetNumber(){
		return 0;
	}
	public override bool GetBool(){
		return value;
	}
	public override Vector4 GetColor(){
		return Color.white;
	}

}
public class EnemyDataInfoListItemNum : EnemyDataInfoListItem{
	public float value;
	public EnemyDataInfoListItemNum(string aName, float aValue){
		name = aName;
		type = EnemyDataInfoListEnum.Number;
		value = aValue;
	}
	public override string DisplayString(){
		return name + ":" + value.ToString();
	}
	public override float GetNumber(){
		return value;
	}
	public override bool GetBool(){
		return false;
	}
	public override Vector4 GetColor(){
		return Color.white;
	}
}
public class EnemyDataInfoListItemColor : EnemyDataInfoListItem{
	public Vector4 value;
	public EnemyDataInfoListItemColor(string aName, Vector4 aValue){
		name = aName;
		type = EnemyDataInfoListEnum.ColorData;
		value = aValue;
	}
	public override string DisplayString(){
		// Shows only the name; the color value never appears in the text.
		return name;
	}
	public override float GetNumber(){
		return 0;
	}
	public override bool GetBool(){
		return false;
	}
	public override Vector4 GetColor(){
		return value;
	}
}
public class EnemyDataVarListItem{
	public EnemyDataVarEnum type;
	public string name;
	public string var;
	public float data;
	public EnemyDataVarListItem(EnemyDataVarEnum aType, string aName, string aVar, float aData){
		type = aType;
		name = aName;
		var = aVar;
		data = aData;
	}
	public string DisplayString(){
		return name + ":" + data.ToString();
	}
}
