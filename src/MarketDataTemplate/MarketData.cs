/*
 * Data shapes for Newtonsoft.Json. MarketConfig and its nested classes receive the market config
 * JSON, and InAppPurchaseData is what a buy request is serialized from. JsonProperty maps JSON
 * keys that differ from the field names, such as "bundle" and "image_name"; the other fields match
 * by name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MarketDataTemplate
{
	#region JobjectClassses
	public class MarketConfig
	{
		public string status;

		public uint version;

		[JsonProperty("bundle")]
		public List<Bundleproduct> bundleproducts;
	}

	public class Bundleproduct
	{
		public int id;

		/// <summary>
		/// Holds the product name per platform; MarketManager sends the ios name in buy requests.
		/// </summary>
		public Name name;

		[JsonProperty("image_name")]
		public string imageName;

		[JsonProperty("category_id")]
		public int categoryId;

		public Desc desc;

        public Purchase purchase;

		public Badges badges;

        public List<Reward> rewards;

		public int ordered;

        /// <summary>
        /// A bundle whose JSON has no "template" key keeps this 0.
        /// </summary>
        public int template = 0;
	}

	public class Badges
	{
		public Types types;

		public string percent;
	}
	public class Types
	{
		public bool morePercent;

		public bool mostAdvantage;

		public bool mostPopular;
	}

	public class Desc
	{
		public string en;
	}

	public class Name
	{
		public string android;

		public string ios;
	}

	public class Purchase
	{
		public int purchasetype;

		public float price;

		public float amount;
	}

	public class Reward
	{
		public long type;

		public long value;

		public long count;

        /// <summary>
        /// The type is declared at global scope in MarketManager.cs.
        /// </summary>
        public Languages languages;
	}
	#endregion

	public class InAppPurchaseData
	{
		[JsonProperty("bundleid")]
		public int BundleId;

		[JsonProperty("productid")]
		public int ProductId;

		[JsonProperty("device")]
		public string Device;

		[JsonProperty("productname")]
		public string ProductName;

		[JsonProperty("signature")]
		public string Signature;

		[JsonProperty("signeddata")]
		public string SignedData;

		[JsonProperty("receiptdata")]
		public string ReceiptData;
	}
}
