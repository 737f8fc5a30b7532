/*
 * Declares a single grid operation, MoveLast, for implementers to provide.
 */
namespace CurrentItemHandle
{
    public interface IGridControlService
    {
        void MoveLast();
    }
}
