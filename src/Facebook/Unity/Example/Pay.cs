/*
 * Shows a product text field and a button that sends a one-item purchaseitem request through the
 * Facebook Canvas pay call, passing the result to HandleResult.
 */
using UnityEngine;

namespace Facebook.Unity.Example
{
    class Pay : MenuBase
    {
        /// <summary>
        /// The text field writes its edits back here by ref on each GUI pass.
        /// </summary>
        string payProduct = string.Empty;

        protected override void GetGui()
        {
            this.LabelAndTextField("Product: ", ref this.payProduct);

            if (this.Button("Call Pay"))
            {
                this.CallFBPay();
            }

            GUILayout.Space(10);
        }

        void CallFBPay()
        {
            FacebookDelegate<IPayResult> callback = this.HandleResult;
            FB.Canvas.Pay(
                product: this.payProduct,
                action: "purchaseitem",
                quantity: 1,
                callback: callback);
        }
    }
}
