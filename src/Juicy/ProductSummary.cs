/*
 * Serializable record of one purchase's product ID and type, transaction ID, price as text and
 * number, currency code and receipt, created empty or from a product ID.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace Juicy
{
	[Serializable]
	public class ProductSummary
	{
		public string productId;
		public ProductType productType;

		public string transactionId;
		public string localizedPriceString;
		public decimal localizedPrice;
		public string receipt;
		public string isoCurrencyCode;
		
		public ProductSummary()
		{

		}

		public ProductSummary(string productId)
		{
			this.productId = productId;
		}
	}
}
