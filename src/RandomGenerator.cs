/*
 * Seeded random source that can be replayed. It keeps the seed of its current generator, and
 * Backup hands out a fresh generator with that seed, which repeats the sequence from the last
 * reseed.
 */
using System;

public class RandomGenerator
{
  private Random generator;
  private int backup;

  public RandomGenerator(int seed)
  {
    generator = new Random(seed);
    backup = seed;
  }

  public RandomGenerator Backup { get { return new RandomGenerator(backup); } }

  public float Random01()
  {
    // Steps of 0.001 from 0 to 0.999; the value 1 itself is never returned.
    return generator.Next(0, 1000) / 1000.0f;
  }

  public float Range(float max)
  {
    return Range(0, max);
  }

  public float Range(float min, float max)
  {
    // Bounds are scaled by 1000 and truncated, so Range(0.5f, 2f) draws from 500 to 1999 and
    // returns 0.5 to 1.999.
    return generator.Next((int)(min * 1000), (int)(max * 1000)) / 1000.0f;
  }

  public int Range(int min, int max)
  {
    return generator.Next(min, max);
  }

  public void BackUp()
  {
    // Draws a new seed from the current sequence and restarts from it, so later Backup copies
    // replay from this point.
    backup = generator.Next();
    generator = new Random(backup);
  }
}
