/*
 * Finds an image description by id; TreeImagesManager treats a null result as not found.
 */
namespace MasterOpc.Configurator
{
	public interface	IImagesStorage
	{
		ImageDescription FindImageDescription(string imageId);

	}
}
