namespace Lorbenia.eDeskReader.Shared.Managers.Inf
{
    /// <summary>
    /// Trieda pre riadenie a kontrolu VPN pripojenia
    /// </summary>
    public interface IVpnManager
    {
        /// <summary>
        /// Používa sa VPN, na základe zaškrtnutia v GUI
        /// </summary>
        /// <returns></returns>
        bool UseVpn();
        
        /// <summary>
        /// Slúži na prihlásenie do VPN siete
        /// </summary>
        /// <returns></returns>
        bool LogIn();
        
        /// <summary>
        /// Slúži na odhlásenie sa z VPN siete
        /// </summary>
        /// <returns></returns>
        bool LogOut();

        /// <summary>
        /// Vráti status, či je používateľ prihlásený do VPN siete
        /// </summary>
        bool LoggedIn { get; }
    }
}
