/*
 * Buys a hint bundle and handles the outcome. Execute blocks input on an optional canvas, shows a
 * small spinner, and asks the purchase service to buy. Success or failure events from that service
 * re-enable input and stop the spinner. Success also awards the bundle's hints and closes the hint
 * store. Handlers are attached only while this component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using Models;

namespace Words.Commands
{
    public class BuyHints : MonoBehaviour
    {
        /// <summary>
        /// Raycaster of the last canvas blocked by Execute, kept so either event handler can
        /// re-enable it; it is not reset afterwards.
        /// </summary>
        private GraphicRaycaster _raycaster;

        /// <summary>
        /// Subscribing in OnEnable and unsubscribing in OnDisable keeps handler counts balanced, so
        /// each event reaches this component at most once.
        /// </summary>
        void OnEnable () { PurchaseService.Instance.PurchaseFailure += OnPurchaseFailed; PurchaseService.Instance.PurchaseSuccessful += OnPurchaseSuccessful;}
        void OnDisable () { PurchaseService.Instance.PurchaseFailure -= OnPurchaseFailed; PurchaseService.Instance.PurchaseSuccessful -= OnPurchaseSuccessful;}

        public void Execute(HintBundle bundle, bool isFromGameScreen, Canvas canvasToBlock, bool animated)
        {	
			// A null canvas skips input blocking, but the purchase still proceeds.
			if (canvasToBlock != null)
			{
				_raycaster = canvasToBlock.GetComponent<GraphicRaycaster>();
				_raycaster.enabled = false;
			}
			
            Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
            Handheld.StartActivityIndicator();
			
            PurchaseService.Instance.PurchaseProduct(bundle, isFromGameScreen, animated);
        }


        public void OnPurchaseSuccessful(HintBundle purchasedBundle, bool animated)
        {
			if (_raycaster != null)
			{
				_raycaster.enabled = true;
			}
			
            Handheld.StopActivityIndicator();
			
            HintService.Instance.AwardHints(purchasedBundle.HintAmount);
            // The store is closed through CommandCenter; that command re-enables tile dragging
            // when it has a grid.
            CommandCenter.Find<CloseHintStore>().Execute(animated);
        }

        public void OnPurchaseFailed(string errorMessage)
        {

            Debug.Log("OnPurchaseFailed: There was an error with your purchase. " + errorMessage);

			if (_raycaster != null)
			{
				_raycaster.enabled = true;
			}
			
            Handheld.StopActivityIndicator();
        }

    }
}
