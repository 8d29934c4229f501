/*
 * Lets System.Text.Json carry DevExpress filter criteria as their string form: Write emits
 * CriteriaOperator.ToString() or JSON null, and Read parses the string back.
 */
using DevExpress.Data.Filtering;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Framework.Functions {
	public class CriteriaOperatorJsonConverter : JsonConverter<CriteriaOperator?> {

		public override CriteriaOperator? Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) {
			if (reader.TokenType == JsonTokenType.String) {
				string? serialized = reader.GetString();
				// Empty or whitespace-only strings read as null and never reach Parse.
				if (!string.IsNullOrWhiteSpace(serialized)) {
					return CriteriaOperator.Parse(serialized);
				}
				return null;
			}
			// Any other token is skipped, together with its children, and reads as null.
			reader.Skip();
			return null;
		}

		public override void Write(Utf8JsonWriter writer, CriteriaOperator? value, JsonSerializerOptions options) {
			if (value is null) {
				writer.WriteNullValue();
				return;
			}

			writer.WriteStringValue(value.ToString());
		}
	}
}
