/// <summary>
/// Playing surface types a match can use, from classic to sand.
/// </summary>
public enum FieldType
{
	FIELD_CLASSIC, FIELD_STREET, FIELD_PINBALL, FIELD_ICE, FIELD_SAND
}
;
