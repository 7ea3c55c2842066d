/*
 * Holds one role dress entry with its price and lock type; the linked dress item is left out of
 * JSON, so deserialisation does not fill it.
 */
using LitJson;

namespace ZenmeNia
{
    public class CocoRoleDressItemHolder : CocoHolderBase
    {
        public int price;
        public CocoLockType lockType;
        
        [JsonIgnore]
        public CocoDressItemHolder LinkedDressItemHolder { get; set; }
        
        protected override string PrintContent(string indentations)
        {
            return string.Format("{0}, price={1}, lockType={2}", base.PrintContent(indentations), price, lockType);
        }
    }
}
