/*
 * Checks that each static non-public Bitmap property of Resources loads non-null, and that there
 * are exactly ten.
 */
using System.Drawing;
using System.Reflection;
using NoteTube.Properties;
using Xunit;

public class ResourcesTest
{
	[Fact]
	public void EveryBitmapLoads()
	{
		int count = 0;
		foreach (PropertyInfo property in typeof(Resources).GetProperties(BindingFlags.Static | BindingFlags.NonPublic)) {
			if (property.PropertyType == typeof(Bitmap)) {
				Assert.NotNull(property.GetValue(null));
				count++;
			}
		}
		Assert.Equal(10, count);
	}
}
