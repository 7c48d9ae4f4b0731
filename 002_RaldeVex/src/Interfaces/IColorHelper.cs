/*
 * Contract with one method that takes a Color and returns nothing.
 */
namespace elvotor.Interfaces;

public interface IColorHelper
{
	void GetColor(Color color);
}
