using System.Collections.Generic;

namespace Cyrofen.Painter.Framework.Win.Assembly
{
    public interface IColorSwatchStripBridge : IFrameworkObjectBridge
    {
        void onSwatchMouseDown(int index, bool controlClick);
        List<int> filterSwatches(int numElements);
    }
}
