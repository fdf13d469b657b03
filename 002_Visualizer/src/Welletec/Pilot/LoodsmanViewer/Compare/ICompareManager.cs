using Welletec.Pilot.DocumentComparer;

namespace Welletec.Pilot.LoodsmanViewer.Compare
{
    /// <summary>
    /// Интерфейс для работы с ПГС в режиме сравнения
    /// </summary>
    public interface ICompareManager
    {
        /// <summary>
        /// True while a comparison is running. Callers check it before starting or leaving compare
        /// mode.
        /// </summary>
        bool IsBusy { get; }

        /// <summary>
        /// Метод переключает viewer в режим сравнения и начинает процесс сравнения
        /// </summary>
        void StartCompareProcess();

        /// <summary>
        /// Метод выключает режим сравнения
        /// </summary>
        void ExitFromCompareMode();
        
        /// <summary>
        /// Метод для авто режима сравнения
        /// </summary>
        bool IsAuto { get; set; }

        /// <summary>
        /// Метод добавляет файл для сравнения
        /// </summary>
        void AddToCompare(IComparableRenderAdapter xpsComparable);

        /// <summary>
        /// Метод удаляет файл из сравнения
        /// </summary>
        void RemoveFromCompare(IComparableRenderAdapter xpsComparable);

        /// <summary>
        /// Persists the compare settings.
        /// </summary>
        void SavePreferences();

        /// <summary>
        /// Reports whether compare mode is still waiting for a document to be added.
        /// </summary>
        bool WaitingForDocument();

        bool IsInCompare(IComparableRenderAdapter xpsComparable);
    }
}
