using Telretor.Entities;

namespace Telretor.Application.Popups
{
    /// <summary>
    /// The gift popup: opening it adds its reward to the player's coins.
    /// </summary>
    public class CurrencyPresent : Node
    {
        public int reward;

        public void Show(Type type)
        {
            Create(true);
            Storage.SetInt("coins", Storage.GetInt("coins") + reward);
            Storage.Save();
        }

        public enum Type
        {
            FIRST
        }
    }

    /// <summary>
    /// The bonus popup: it shows +count and adds count to the player's coins.
    /// </summary>
    public class CurrencyPromotion : Node
    {
        public Text amount;

        public void Show(int count)
        {
            Create(true);
            amount.SetData(count);
            Storage.SetInt("coins", Storage.GetInt("coins") + count);
            Storage.Save();
        }
    }
}
