/*
 * Holds one shared flag that says whether control input is inverted.
 */
namespace Services.Controller
{
    public class ControllerService : IService
    {
        public bool Inverted { get; set; }
    }
}
