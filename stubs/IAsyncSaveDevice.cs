// Stand-in for EasyStorage's IAsyncSaveDevice, a console save-storage library that can't be had
// here. GameController only keeps the device it is handed, so the interface is empty.

namespace EasyStorage
{
    public interface IAsyncSaveDevice
    {
    }
}
