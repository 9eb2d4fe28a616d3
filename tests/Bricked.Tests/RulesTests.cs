using System.Windows;
using LanneRio.Objects;
using Xunit;

namespace Bricked.Tests
{
    public class RulesTests
    {
        [Fact]
        public void Check_Collision_circle_against_rectangle()
        {
            var collision = new Check_Collision();
            var square = new Rect(0, 0, 10, 10);

            Assert.True(collision.check_collision(square, new Point(5, 5), 3));     // centre inside
            Assert.True(collision.check_collision(square, new Point(12, 5), 3));    // touching the right side
            Assert.True(collision.check_collision(square, new Point(5, -2), 3));    // touching the top
            Assert.True(collision.check_collision(square, new Point(12, 12), 3));   // a corner, 2.83 away
            Assert.False(collision.check_collision(square, new Point(13, 13), 3));  // a corner, 4.24 away
            Assert.False(collision.check_collision(square, new Point(14, 5), 3));   // beside, out of reach
        }
    }
}
