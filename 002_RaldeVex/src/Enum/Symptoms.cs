/*
 * Thirteen symptoms, numbered from 0 for cramps to 12 for stress, in SymptomTerms order.
 */
namespace elvotor.Enum;

public enum Symptoms
{
	cramps,
	depression,
	eye_pressure,
	fatigue,
	headaches,
	inflammation,
	insomnia,
	lack_of_appetite,
	muscle_spasms,
	nausea,
	pain,
	spasticity,
	stress
}
