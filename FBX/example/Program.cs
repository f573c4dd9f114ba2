using System;
using Microsoft.Xna.Framework;

namespace FBX.Example
{
    /// <summary>
    /// Reads a file with a take, writes a two-key rotation into every bone and saves it.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: FBXExample.exe input.fbx output.fbx");
                return 1;
            }
            Reader reader = new Reader(args[0]);
            reader.Open();

            // Frame 0 at rest, frame 1 turned a quarter around Y; rotation is given in radians.
            Vector3 skala = new Vector3(1, 1, 1);
            KeyframeSequence sequence = new KeyframeSequence();
            sequence.Keyframes.Add(new KeyframeNode(0, Vector3.Zero, Vector3.Zero, skala));
            sequence.Keyframes.Add(new KeyframeNode(1, Vector3.Zero, new Vector3(0, (float)Math.PI / 2, 0), skala));

            foreach (NodeModel kosc in reader.Takes.Take.Kosci)
            {
                kosc.SetTransform(sequence);
                Console.WriteLine(kosc.Attributes[0] + ": " + sequence.KeyCount + " keys");
            }

            Writer writer = new Writer(reader.Nodes);
            writer.Save(args[1]);
            return 0;
        }
    }
}
