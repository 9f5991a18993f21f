/*
 * Builds StatFactors by reading each public field's float from the JSON key named after that
 * field, then stores the result on GameModel.
 */
using SimpleJSON;

public class StatFactorsParser
{
	public void ParseConfig(string json)
	{
		JSONNode node = JSON.Parse(json);
		var factors = new StatFactors();
		foreach (var field in typeof(StatFactors).GetFields())
		{
			field.SetValue(factors, node[field.Name].AsFloat);
		}
		GameModel.StatFactors = factors;
	}
}
