/*
 * Holds the compass preferences: an update interval in milliseconds, a heading offset in degrees
 * and whether the start-up help shows. PropertyChanged is raised only when a value actually
 * changes. Both pages keep one instance in isolated storage under the "general" key.
 */
using System.ComponentModel;

namespace EzCompass
{
    /// <summary>
    /// 应用保存设置
    /// </summary>
    public class Settings : INotifyPropertyChanged
    {
        public Settings()
        {

        }

        #region 变量
        /// <summary>
        /// 指南针刷新速度
        /// </summary>
        private double _refreshSpeed = 400.0;
        /// <summary>
        /// Defaults to 400 ms. The main page uses it as both the sensor update interval and the
        /// needle animation duration, and an empty text box on the settings page sets it to 0.
        /// </summary>
        public double RefreshSpeed
        {
            get
            {
                return this._refreshSpeed;
            }
            set
            {
                if (value != this._refreshSpeed)
                {
                    this._refreshSpeed = value;
                    NotifyPropertyChanged("RefreshSpeed");
                }
            }
        }

        /// <summary>
        /// Added to each raw heading before the result is wrapped back into range; defaults to 0.
        /// </summary>
        double _manualAurracy;
        /// <summary>
        /// 指南针方位角度手动校正
        /// </summary>
        public double ManualAurracy
        {
            get
            {
                return _manualAurracy;
            }
            set
            {
                if (value != _manualAurracy)
                {
                    _manualAurracy = value;
                    NotifyPropertyChanged("ManualAurracy");
                }
            }
        }
        /// <summary>
        /// Defaults to true, so the help panel appears when no stored settings exist yet.
        /// </summary>
        bool _isHelpWillShow = true;
        public bool IsHelpWillShow
        {
            get
            {
                return _isHelpWillShow;
            }
            set
            {
                if (value != _isHelpWillShow)
                {
                    _isHelpWillShow = value;
                    NotifyPropertyChanged("IsHelpWillShow");
                }
            }
        }

        #endregion

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises the event only if a handler is attached; each setter calls it only after
        /// comparing the old and new values.
        /// </summary>
        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
        #endregion
    }
}
