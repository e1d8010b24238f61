/// <summary>
/// マップチップ (0..9: MapeditManager casts block ids straight to it)
/// </summary>
public enum MapChip {
	/// <summary>
	/// Ids are cast straight to this enum, so a chip put between members would shift the meaning of
	/// every later id.
	/// </summary>
	None,
	Block,
	Start,
	Goal,
	SpringY,
	SpringX,
	IceBlock,
	Needle,
	LeftBlock,
	RightBlock
}

/// <summary>
/// マップチェック結果
/// </summary>
public enum MapCheckEnum {
	NoError,
	NoStart,
	DupStart,
	NoGoal,
	DupGoal
}

public enum ActionStateEnum {
	Play,
	Test
}

public enum AttackObjReturnEnum {
	None,
	Damage,
	Guard
}

/// <summary>
/// 敵の番号は32768から
/// </summary>
public enum EnemyEnum {
	Slime = 32768,
	/// <summary>
	/// Ghost and Rocket follow on as 32769 and 32770.
	/// </summary>
	Ghost,
	Rocket
}

public enum EnemyThemeEnum {
	Gravity,
	RoundTrip,
	BlockRevers,
	CircleL,
	CircleR,
	Wave,
	Attack,
	AttackL,
	AttackR
}

public enum EnemyDataInfoEnum {
	HP,
	Invisible,
	ShowStart,
	BlockColl,
	EnemyColl,
	ColorData
}

public enum EnemyDataInfoListEnum {
	/// <summary>
	/// An info row click flips a Bool and opens the keypad for a Number; ColorData has no click
	/// case.
	/// </summary>
	Bool,
	Number,
	ColorData
}

public enum EnemyDataVarEnum {
	Speed,
	Jump,
	Gravity,
	AtkSpeed,
	DX,
	DY,
	State1, State2, State3, State4, State5, State6, State7, State8,
	Counter1, Counter2, Counter3, Counter4, Counter5, Counter6, Counter7, Counter8,
	Data1, Data2, Data3, Data4, Data5, Data6, Data7, Data8
}

public enum EnemyFuncItemTypeEnum {
	Base,
	Control,
	Proc,
	Assign
}

public enum EnemyFuncBaseItemTypeEnum {
	Start,
	/// <summary>
	/// Closes a Control step: the edit panel inserts one after each new Control step and links both
	/// through pair.
	/// </summary>
	ControlEnd
}

public enum EnemyFuncControlItemTypeEnum {
	/// <summary>
	/// The edit panel casts a list index to this subtype, so members keep the order of the kind
	/// list.
	/// </summary>
	IfRelation,
	IfCollLeft,
	IfCollRight,
	IfCollTop,
	IfCollBottom
}

public enum EnemyFuncProcItemTypeEnum {
	End,
	SetStartPosX,
	SetStartPosY,
	SetPosX,
	SetPosY,
	Guard,
	GuardCancel,
	DirectLeft,
	DirectRight,
	Foward,
	Up,
	AttackPlayer,
	AttackStraight
}

public enum EnemyFuncAssignItemTypeEnum {
	Assign,
	Calc,
	Sin,
	Cos,
	Tan,
	Asin,
	Acos,
	Atan
}

public enum EnemyFuncOptionTypeEnum {
	ControlType,
	ProcType,
	AssignType,
	Value,
	SetValue,
	Relation,
	Calc
}

public enum EnemyFuncValueEnum {
	PlayerX,
	PlayerY,
	EnemyX,
	EnemyY,
	EnemyStartX,
	EnemyStartY,
	/// <summary>
	/// Choosing this entry's name opens the keypad, and the typed number becomes the option text.
	/// </summary>
	Value
}

public enum EnemyFuncIfRelationEnum {
	Equal,
	NotEqual,
	Less,
	Greater,
	LessEqual,
	GreaterEqual
}

public enum EnemyFuncCalcEnum {
	Plus,
	Minus,
	Multi,
	Divide,
	Pow,
	Mod
}

public enum OperationEnum {
	Move,
	Build
}
