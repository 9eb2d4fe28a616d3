/*
 * Builds a level's bricks from Content/Levels/<id>.xml. Every Tile element under the first Level
 * element that has both locationX and locationY becomes a Brick at that point, with the tile's
 * text converted to a short. A file with no Level or Tile elements yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Linq;
using System.Windows;

namespace Bricked
{
    public class Levels
    {
        short levelid = 0;

        List<Brick> bricks = new List<Brick>();

        public Levels(){


        }

        public List<Brick> load_level(short nlevel)
        {
            levelid = nlevel;
            // The same list object is cleared and refilled on each load, so a list returned by an
            // earlier call changes too.
            bricks.Clear();
            // Load the level's XML file
            var xDoc = XDocument.Load("Content/Levels/" + levelid + ".xml");

            if (xDoc.Descendants("Level").Count() > 0)
            {
                var level1 = xDoc.Descendants("Level").First();

                if (level1.Descendants("Tile").Count() > 0)
                {

                //Loop through tiles to access info for each tile
                    foreach (var tile in level1.Descendants("Tile"))
                    {
                        if (tile.Attribute("locationX") != null && tile.Attribute("locationY") != null && tile.Value != null)
                        {
                        // Convert parses with the current culture and throws on text it cannot
                        // parse, such as an empty tile body.
                        Brick tempBrick = new Brick(new Point(Convert.ToDouble(tile.Attribute("locationX").Value), Convert.ToDouble(tile.Attribute("locationY").Value)), Convert.ToInt16(tile.Value));

                        bricks.Add(tempBrick);
                        }
                    }

                }


            }

            return bricks;
        }

    }
}
