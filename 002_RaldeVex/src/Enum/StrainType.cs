/*
 * Three strain types, numbered 0 Hybrid, 1 Indica and 2 Sativa.
 */
namespace elvotor.Enum;

public enum StrainType
{
	Hybrid,
	Indica,
	Sativa
}
