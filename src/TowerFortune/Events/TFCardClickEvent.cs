namespace TowerFortune
{
    /// <summary>
    /// A card was picked: item is its reward (null for the losing card), pos its slot.
    /// </summary>
    public class TFCardClickEvent
    {
        public Inventory.Item item;
        public int pos;

        public TFCardClickEvent(Inventory.Item item, int pos)
        {
            this.item = item;
            this.pos = pos;
        }
    }
}
