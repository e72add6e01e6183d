/*
 * Reports hint use, hint shop opening and hint purchases as analytics events named GroupName plus
 * a suffix. Hint use sends the 1-based level number, world, config version and level id.
 */
using System;
using System.Collections.Generic;
using Models;

public class HintEvent : TrackingEventBase
{
    public void UsedHint(Level level)
    {
        Dictionary<string, object> data = new Dictionary<string, object>() {
						{ "Level", level.Index + 1 },
						{ "World", level.World },
						{ "Config_version", GameConfigLoader.Instance.Config.Version },
						{ "Level_hash", level.Id },
					};
        TrackingService.Instance.Send(GroupName + "_used_hint", data);
    }

    /// <summary>
    /// From_game_screen tells whether the shop was opened from inside a level; MadePurchase carries
    /// the same flag.
    /// </summary>
    public void OpenHintShop(Boolean fromGameScreen)
    {
        Dictionary<string, object> data = new Dictionary<string, object>() {
                        { "From_game_screen", fromGameScreen },
                    };
        TrackingService.Instance.Send(GroupName + "_open_hint_shop", data);
    }

    /// <summary>
    /// Price and currency code are sent as the bundle holds them, with no conversion.
    /// </summary>
    public void MadePurchase(HintBundle bundle, bool fromGameScreen)
    {
        Dictionary<string, object> data = new Dictionary<string, object>() {
            { "Product_identifier", bundle.ProductIdentifier },
            { "Price", bundle.Price },
            { "Currency_code", bundle.CurrencyCode },
            { "From_game_screen", fromGameScreen }
        };
        TrackingService.Instance.Send(GroupName + "_made_purchase", data);
    }
}
