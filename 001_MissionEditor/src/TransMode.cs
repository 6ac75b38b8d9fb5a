/*
 * Selects whether Transact sends the editor's mission or fetches one.
 */
using System.Windows;
using System.Windows.Controls;

using Component.UAV;
using Component.Mission;

using UProtocol;

namespace MissionEditor
{
    enum TransMode
    {
        Upload,
        Download
    }
}
