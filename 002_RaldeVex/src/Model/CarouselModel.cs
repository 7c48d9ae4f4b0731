/*
 * Holds a slide's image name and caption; both can still be changed after construction.
 */
namespace elvotor.Model
{
    // One onboarding slide.
    public class CarouselModel
    {
        public CarouselModel(string image, string description)
        {
            Image = image;
            Description = description;
        }

        public string Image { get; set; }

        public string Description { get; set; }
    }
}
