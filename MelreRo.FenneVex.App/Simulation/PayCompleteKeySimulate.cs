/*
 * Replays configured input on the main window after a payment. backaction brings the form found
 * from a window handle to the front. Simulate walks SimulateConfigInfo in order, either sending
 * keystrokes with SendKeys or raising a click on the deepest visible control under a configured
 * screen point. Each entry is repeated Frequency times.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using MelreRo.FenneVex.Application;
using MelreRo.FenneVex.Domain.Config;

namespace MelreRo.FenneVex.App.Simulation
{
    /// <summary>
    /// 付款完成后的指令模拟：把主窗体调到前台，按 SimulateConfigInfo 依次发送按键或点击
    /// (由付款面板销毁时通过反射创建)
    /// </summary>
    public class PayCompleteKeySimulate
    {
        /// <summary>
        /// 主窗体
        /// </summary>
        private Form _mainForm;

        public PayCompleteKeySimulate(IntPtr mainHandle)
        {
            // Null when the handle does not belong to a form of this process.
            _mainForm = Control.FromHandle(mainHandle) as Form;
        }

        /// <summary>
        /// 主窗体调到前台
        /// </summary>
        public void backaction()
        {
            _mainForm.Activate();
            _mainForm.BringToFront();
        }

        /// <summary>
        /// 按配置执行：按键用 SendKeys 发送 KeyCode；点击找到主窗体上坐标 Location("x,y"，屏幕坐标)处的控件并执行其点击；
        /// 每项执行 Frequency 次
        /// </summary>
        public void Simulate()
        {
            foreach (var config in GlobalCacheService.Instance.SimulateConfigInfo)
            {
                for (int i = 0; i < config.Frequency; i++)
                {
                    if (config.Type == ActionType.按键)
                    {
                        SendKeys.SendWait(config.KeyCode);
                    }
                    else if (config.Type == ActionType.点击)
                    {
                        var xy = config.Location.Split(',');
                        var screenPoint = new Point(int.Parse(xy[0].Trim()), int.Parse(xy[1].Trim()));
                        Control target = _mainForm;
                        Control child;
                        // Descends from the form through visible children. Each step converts the
                        // screen point into that control's client coordinates, and the loop stops
                        // when no child lies underneath.
                        while ((child = target.GetChildAtPoint(target.PointToClient(screenPoint), GetChildAtPointSkip.Invisible)) != null)
                        {
                            target = child;
                        }
                        // OnClick is protected, so it is called through reflection. This raises
                        // the control's Click event without moving the mouse.
                        typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { EventArgs.Empty });
                    }
                }
            }
        }
    }
}
