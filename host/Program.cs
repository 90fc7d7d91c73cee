// Loads scene 0, then runs one command a line until the input ends.
Scenes.AddAll();
Commands.Run("scene 0");
for (string line; (line = System.Console.ReadLine()) != null;)
{
    Commands.Run(line);
}
