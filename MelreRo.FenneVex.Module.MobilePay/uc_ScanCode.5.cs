using MelreRo.FenneVex.Common;
using MelreRo.FenneVex.Resources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace MelreRo.FenneVex.Module.MobilePay
{
    public partial class uc_ScanCode : UserControl
    {
    }
}
