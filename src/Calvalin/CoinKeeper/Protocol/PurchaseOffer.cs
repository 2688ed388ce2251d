/*
 * Describes a purchasable offer as a data contract: identifier, category, name, description, price
 * in hundredths, promotion flags, Google Play product ID and sort order. It serializes to and from
 * JSON the same way as PaymentMetaInfo and compares by all eight data members.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;

namespace Calvalin.CoinKeeper.Protocol
{
	public enum OfferCategory
	{
		None = 0,
		LicenseAndSync = 1000,
		IconPack = 1001,
	}

	[DataContract]
	public class PurchaseOffer
	{	
		[DataMember]
		public int PurchaseId { get; set; }

		[DataMember]
		public OfferCategory Category { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string Description { get; set; }

		[DataMember]
		public int Price { get; set; }

		[DataMember]
		public PromoFlags PromoFlags { get; set; }

		[DataMember]
		public string GooglePlayProductId { get; set; }

		[DataMember]
		public int Order { get; set; }

		public decimal DollarPrice 
		{
			// Price counts hundredths; the decimal cast keeps the fraction, so 499 becomes 4.99
			// rather than the 4 that integer division would give.
			get { return (decimal)Price / 100; }
		}
		
		public override bool Equals (object obj)
		{
			var offer = obj as PurchaseOffer;
			if (offer == null) return false;

			// Compares every data member; DollarPrice is derived from Price and needs no separate
			// check.
			return PurchaseId == offer.PurchaseId
				&& Category == offer.Category
				&& Name == offer.Name
				&& Description == offer.Description
				&& Price == offer.Price
				&& PromoFlags == offer.PromoFlags
				&& GooglePlayProductId == offer.GooglePlayProductId
				&& Order == offer.Order
				;
		}

		public override int GetHashCode()
		{
			// Hashes the same text ToString builds, so offers equal under Equals get equal hashes.
			return string.Format("[PurchaseOffer: PurchaseId={0}, Category={1}, Name={2}, Description={3}, Price={4}, PromoFlags={5}, GooglePlayProductId={6}, Order={7}]", PurchaseId, Category, Name, Description, Price, PromoFlags, GooglePlayProductId, Order).GetHashCode();
		}

		public override string ToString ()
		{
			return string.Format("[PurchaseOffer: PurchaseId={0}, Category={1}, Name={2}, Description={3}, Price={4}, PromoFlags={5}, GooglePlayProductId={6}, Order={7}]", PurchaseId, Category, Name, Description, Price, PromoFlags, GooglePlayProductId, Order);
		}

		public string ToJSON()
		{
			MemoryStream stream = new MemoryStream();
			StreamReader reader = new StreamReader(stream);
			DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PurchaseOffer));
			serializer.WriteObject(stream, this);
			// Rewinds so ReadToEnd reads the whole serialized JSON from the start.
			stream.Position = 0;

			var res = reader.ReadToEnd();

			stream.Close();
			reader.Close();

			return res;
		}

		public static PurchaseOffer FromJSON(string json)
		{
			try
			{
				MemoryStream stream = new MemoryStream();
				StreamWriter writer = new StreamWriter(stream);
				DataContractJsonSerializer serializer = new DataContractJsonSerializer(typeof(PurchaseOffer));
				writer.Write(json);
				// Flush moves the buffered text into the stream before it is rewound and parsed.
				writer.Flush();
				stream.Position = 0;

				var res = (PurchaseOffer)serializer.ReadObject(stream);

				stream.Close();
				writer.Close();

				return res;
			}
			catch (SerializationException)
			{
				// Malformed or mismatched JSON gives null, so callers must check the result before
				// use.
				return null;
			}
		}
	}
}
