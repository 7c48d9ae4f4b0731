/*
 * Lists fourteen effects, numbered from 0 for anxious to 13 for uplifted.
 */
namespace elvotor.Enum;

public enum Effects
{
	anxious,
	aroused,
	creative,
	energetic,
	euphoric,
	focused,
	giggly,
	happy,
	hungry,
	relaxed,
	sleepy,
	talkative,
	tingly,
	uplifted
}
