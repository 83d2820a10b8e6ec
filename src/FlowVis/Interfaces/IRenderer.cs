/*
 * Declares a contract of two parameterless calls, calculate and render.
 */
namespace FlowVis.Interfaces
{
    public interface IRenderer
    {
        void calculate();
        void render();
    }
}
