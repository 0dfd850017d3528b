using System;
using UnityEngine;
using UnityEngine.Advertisements;

namespace DockStation
{
    /// <summary>
    /// Интерфейс показа рекламы
    /// Способы показа объявлений AdMob - Banner и Interstitial
    /// «Баннеры» — это прямоугольные объявления, занимающие часть экрана (обычно верхнюю и нижнюю части). 
    /// Во время воспроизведения игры они остаются на экране, но не перекрывают активность игры. 
    /// Пользователи могут взаимодействовать с баннерами, нажимая на них, или могут игнорировать их и продолжать играть.
    /// «Межстраничные объявления» - это полноэкранные объявления, которые заполняют экран и обычно появляются в точках перехода в потоке приложения
    /// </summary>
    public interface IADManager
    {
        string[] GetADProviders();

        /// <summary>
        /// Through this interface an omitted provider or position is "default", the value declared
        /// here, whatever default an implementing class declares.
        /// </summary>
        void ShowInterstitial(string provider = "default");

        void ShowRewardInterstitial(System.Action onSuccess, string provider = "default");

        string[] GetBannerPositions();

        void ShowBanner(string position = "default", string provider = "default");

        void HideBanner(string provider = "default");

        void ResetIDs();
    }
}
