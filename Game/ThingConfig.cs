/// <summary>
/// Supplies the fixed price and description for each store item. getConfig builds a new
/// ThingConfigItem on every call, so a caller can change the result without affecting later
/// lookups. Prices rise by ten, from 20 for SI_aerography up to 80 for SI_twirl, and every listed
/// item gets an empty description.
/// </summary>
public class ThingConfig{
    public static ThingConfigItem getConfig(StoreSectionController.STORE_ITEMS curSTORE_ITEMS)
    {
        switch (curSTORE_ITEMS)
        {
            case StoreSectionController.STORE_ITEMS.SI_aerography: 
                return new ThingConfigItem
                {
                    price = 20,
                    description = string.Empty
                };
            case StoreSectionController.STORE_ITEMS.SI_flasher:
                return new ThingConfigItem
                {
                    price = 30,
                    description = string.Empty
                };
            case StoreSectionController.STORE_ITEMS.SI_lamp:
                return new ThingConfigItem
                {
                    price = 40,
                    description = string.Empty
                };
            case StoreSectionController.STORE_ITEMS.SI_rotation_soft: 
                return new ThingConfigItem
                {
                    price = 50,
                    description = string.Empty
                };
            case StoreSectionController.STORE_ITEMS.SI_speakers:
                return new ThingConfigItem
                {
                    price = 60,
                    description = string.Empty
                };
            case StoreSectionController.STORE_ITEMS.SI_spoiler:
                 return new ThingConfigItem
                 {
                     price = 70,
                     description = string.Empty
                 };
            case StoreSectionController.STORE_ITEMS.SI_twirl:
                  return new ThingConfigItem
                  {
                      price = 80,
                      description = string.Empty
                  };

        }
        // SI_none or any unlisted value ends up here. The fields keep their defaults, so price is
        // 0 and description is null.
        return new ThingConfigItem();
    
    }
}

/// <summary>
/// Plain data holder. ThingItem uses price to charge for an item, and ThingsControls uses it to
/// show the cost.
/// </summary>
public class ThingConfigItem{
    public int price;
    public string description;
}
