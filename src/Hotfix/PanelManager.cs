using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix
{
    /// <summary>
    /// An open panel: its object under the UI root.
    /// </summary>
    public class Info
    {
        public GameObject container;
    }

    public class PanelManager : MonoBehaviour
    {
        private readonly Dictionary<PanelType, Info> panels = new Dictionary<PanelType, Info>();

        /// <summary>
        /// Opens the "UI/<type>" view under the UI root with the panel script of the same name; an
        /// open panel is returned as it is.
        /// </summary>
        public Info OpenPanel(PanelType type)
        {
            Info info = GetPanelInfo(type);
            if (info != null)
            {
                return info;
            }
            string name = type.ToString();
            GameObject go = Instantiate(Resources.Load<GameObject>("UI/" + name), Model.IO.gui.transform);
            info = new Info { container = go };
            panels.Add(type, info);
            go.AddComponent(Type.GetType(name));
            return info;
        }

        public Info GetPanelInfo(PanelType type)
        {
            return panels.TryGetValue(type, out Info info) ? info : null;
        }

        /// <summary>
        /// Forgets the panel at once and destroys its object; a panel that is not open is left alone.
        /// </summary>
        public void ClearPanel(PanelType type)
        {
            if (panels.TryGetValue(type, out Info info))
            {
                panels.Remove(type);
                Destroy(info.container);
            }
        }
    }
}
