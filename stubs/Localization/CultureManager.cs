// 代替 Infralution.Localization 的 CultureManager 组件: 设置程序的界面语言 (当前线程和新线程的 UICulture),
// 并让每个 CultureManager 把所管窗体的资源按新语言重新套用 (窗体及其各字段控件、菜单项的 Text / ToolTipText /
// HeaderText), 然后发出 UICultureChanged.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Infralution.Localization
{
    public class CultureManager : Component
    {
        public delegate void CultureChangedHandler(CultureInfo newCulture);

        private static CultureInfo _culture;
        private static List<WeakReference> _managers = new List<WeakReference>();
        private static readonly string[] TextProperties = { "Text", "ToolTipText", "HeaderText" };

        public event CultureChangedHandler UICultureChanged;

        public CultureManager(IContainer container)
        {
            if (container != null)
                container.Add(this);
            lock (_managers)
            {
                _managers.Add(new WeakReference(this));
            }
        }

        /// <summary>
        /// 管理的窗体 (或用户控件)
        /// </summary>
        public Control ManagedControl { get; set; }

        /// <summary>
        /// 程序的界面语言; 设置时改当前线程和以后新线程的 UICulture, 并通知全部 CultureManager
        /// </summary>
        public static CultureInfo ApplicationUICulture
        {
            get { return _culture ?? Thread.CurrentThread.CurrentUICulture; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");
                _culture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                List<CultureManager> live = new List<CultureManager>();
                lock (_managers)
                {
                    _managers.RemoveAll(delegate(WeakReference w) { return !w.IsAlive; });
                    foreach (WeakReference w in _managers)
                    {
                        CultureManager m = w.Target as CultureManager;
                        if (m != null)
                            live.Add(m);
                    }
                }
                foreach (CultureManager m in live)
                    m.ChangeUICulture(value);
            }
        }

        private void ChangeUICulture(CultureInfo culture)
        {
            Control c = ManagedControl;
            if (c != null && !c.IsDisposed)
            {
                if (c.InvokeRequired)
                    c.Invoke(new CultureChangedHandler(ApplyResources), culture);
                else
                    ApplyResources(culture);
            }
            if (UICultureChanged != null)
                UICultureChanged(culture);
        }

        /// <summary>
        /// 按窗体类的资源 (设计器写的 "字段名.属性名" 和 "$this.属性名") 重新设文字属性
        /// </summary>
        private void ApplyResources(CultureInfo culture)
        {
            Control c = ManagedControl;
            ComponentResourceManager rm = new ComponentResourceManager(c.GetType());
            try
            {
                Apply(rm, c, "$this", culture);
                for (Type t = c.GetType(); t != null && t != typeof(Control); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = f.GetValue(c);
                        if (value is IComponent)
                            Apply(rm, value, f.Name, culture);
                    }
                }
            }
            catch (System.Resources.MissingManifestResourceException)
            {
                // 窗体没有资源时不变
            }
        }

        private static void Apply(ComponentResourceManager rm, object target, string name, CultureInfo culture)
        {
            foreach (string prop in TextProperties)
            {
                try
                {
                    PropertyInfo pi = target.GetType().GetProperty(prop, typeof(string));
                    if (pi == null || !pi.CanWrite)
                        continue;
                    string s = rm.GetString(name + "." + prop, culture);
                    if (s != null)
                        pi.SetValue(target, s, null);
                }
                catch (AmbiguousMatchException)
                {
                }
                catch (InvalidOperationException)
                {
                    // 该资源不是字符串
                }
            }
        }
    }
}
