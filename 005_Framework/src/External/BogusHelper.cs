/*
 * Generates fake BaseDBItem objects for an XPO session with Bogus, using the "el" locale.
 * CreateObject builds a Faker whose instantiator passes the session to the type's constructor.
 * ApplyAttributeRules then gathers one action for each writable, non-indexer public property and
 * runs them all in a single FinishWith callback after construction. Enum properties get a random
 * member. Properties typed as a BaseDBItem either reuse a random persisted object of that type or
 * get a new one created recursively in the same session. BogusRule attributes supply the remaining
 * values through CreateValue, backed by the static generators in BogusRuleProviders.
 */
using System.Reflection;
using Bogus;
using Bogus.DataSets;
using DevExpress.Xpo;
using Framework.Attributes;
using Framework.XPO;

namespace Framework.External;

public static class BogusHelper {

	/// <summary>
	/// When no session is passed, a new one is created, and the whole object graph shares it,
	/// including nested objects created recursively.
	/// </summary>
	public static T CreateObject<T>(Session session = null) where T : BaseDBItem {
		if (session == null) {
			session = XPOHelper.CreateSession();
		}
		// T needs a public constructor that takes a Session; otherwise Activator.CreateInstance
		// throws when Generate runs.
		Faker<T> faker = new Faker<T>("el")
			.CustomInstantiator((_) => (T)Activator.CreateInstance(typeof(T), session))
			;
		// Rules are registered before Generate because FinishWith only takes effect for objects
		// generated afterwards.
		ApplyAttributeRules<T>(faker,session);
		return faker.Generate();

	}
	/// <summary>
	/// Actions run in property order inside one callback, so a property that is both an enum and
	/// carries a BogusRule attribute is set twice, and the attribute's value wins.
	/// </summary>
	private static void ApplyAttributeRules<T>(Faker<T> faker,Session session) where T : class {
		List<Action<Faker,T>> propertyActions = new List<Action<Faker, T>>();
		// Get all properties of type T
		PropertyInfo[] properties = typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance);
		foreach (var property in properties) {
			if (!property.CanWrite || property.GetIndexParameters().Length > 0 /*`indexer`*/) {
				continue;
			}
			//Picks a random value for enums
			if (property.PropertyType.IsEnum) {
				propertyActions.Add((f,instance) => {
					BogusRuleAttribute enumRule = new BogusRuleAttribute("Enum");
					object rand = enumRule.CreateValue(f, property);
					property.SetValue(instance, rand);
				});
			}
			//Handles Nested Mappings
			if (property.PropertyType.IsSubclassOf(typeof(BaseDBItem))) {
				PropertyInfo nestedProperty = property;
				propertyActions.Add((f,instance) => {
					Random rnd = new Random();
					// A coin flip decides between creating a new nested object and reusing one,
					// each about half the time.
					bool createNew = rnd.Next(0, 2) == 0;
					// Reads the existing objects of the property's type from the session; an empty
					// result forces creation.
					XPCollection mappings = new XPCollection(session, property.PropertyType);
					if (mappings.Count == 0) {
						createNew = true;
					}
					// Properties declared on StampedDBItem override the choice and always take an
					// existing object.
					if (property.DeclaringType == typeof(StampedDBItem)) {
						createNew = false;
					}
					object value = null;
					if (createNew) {
						// Invokes the public generic CreateObject for the nested type with the
						// same session, so that type's own references are filled in turn.
						value = typeof(BogusHelper).GetMethod("CreateObject")
							.MakeGenericMethod(nestedProperty.PropertyType)
							.Invoke(null, [session]);// Call CreateObject<T>().
					} else {
						int randomIndex = rnd.Next(0, mappings.Count);
						value = mappings[randomIndex];  // Pick a random existing match
					}
					nestedProperty.SetValue(instance, value);
				});
			}
			//Handles custom actions from attributes
			BogusRuleAttribute rule = property.GetCustomAttribute<BogusRuleAttribute>(true);
			if (rule == null) {
				continue;
			}
			PropertyInfo attributedProperty = property;
			BogusRuleAttribute attributedRule = rule;
			propertyActions.Add((f, instance) => {
				object value = attributedRule.CreateValue(f, attributedProperty);
				attributedProperty.SetValue(instance, value);
			});
		}
		//	Finalize rules to inject values into properties
		faker.FinishWith((f, instance) => {
			foreach (var action in propertyActions) {
				action(f, instance);
			}
		});

	}


}


public static class BogusRuleProviders {

	/// <summary>
	/// Finds Faker's two-parameter generic PickRandom, closes it over the enum type and calls it
	/// with every enum value and a count of 1. It returns the single picked value boxed as object,
	/// e.g. one of A, B or C for an enum with those members.
	/// </summary>
	public static object Enum(Faker faker, PropertyInfo property) {
		var values = System.Enum.GetValues(property.PropertyType);
		return (faker.GetType()
				   .GetMethods()
				   .FirstOrDefault(m => m.Name == "PickRandom" && m.ContainsGenericParameters && m.GetParameters().Count() == 2)
				   .MakeGenericMethod(property.PropertyType)
				   .Invoke(faker, new object[] { values, 1 })
			as System.Collections.IEnumerable
			).Cast<object>().FirstOrDefault();
	}

	public static string FirstName(Faker faker, PropertyInfo property) {
		return faker.Name.FirstName();
	}

	public static string LastName(Faker faker, PropertyInfo property) {
		return faker.Name.LastName();
	}

	public static string Phone(Faker faker, PropertyInfo property) {
		return faker.Phone.PhoneNumber();
	}

	public static DateTime DateOfBirth(Faker faker, PropertyInfo property) {
		return faker.Person.DateOfBirth;
	}

	public static DateTime Date(Faker faker, PropertyInfo property) {
		return faker.Date.Past();
	}
	public static string City(Faker faker, PropertyInfo property) {
		return faker.Address.City();
	}

	public static string AlphaNumeric(Faker faker, PropertyInfo property) {
		return faker.Random.AlphaNumeric(10);
	}

	public static string Email(Faker faker, PropertyInfo property) {
		return faker.Person.Email;
	}
	public static string Paragraph(Faker faker,PropertyInfo property) {
		return faker.Lorem.Paragraph(3); // 3 sentences
	}

	public static string Sentence(Faker faker, PropertyInfo property) {
		return faker.Lorem.Sentence(); // Default sentence length
	}

	public static string Address(Faker faker, PropertyInfo property) {
		// Joins the street address and a building number with a space.
		return $"{faker.Address.StreetAddress()} {faker.Address.BuildingNumber()}";
	}

	public static string ZipCode(Faker faker, PropertyInfo property) {
		return faker.Address.ZipCode();
	}

	public static string Name(Faker faker, PropertyInfo property) {
		return faker.Random.Word();
	}

	/// <summary>
	/// Covers the whole int range, negatives included.
	/// </summary>
	public static int Number(Faker faker, PropertyInfo property) {
		return faker.Random.Int(int.MinValue, int.MaxValue);
	}

	public static decimal Amount(Faker faker, PropertyInfo property) {
		return faker.Finance.Amount();
	}



}
