/*
 * Tests expression chains that combine appended values. One test checks a character's speed built
 * from a sum chain and a multiply chain. The other checks the results of and, product, integer-sum
 * and vector-sum chains, both empty and filled.
 */
using Atomic.Elements;
using Atomic.Extensions;
using AtomicExt.Expression;
using Plugins.PhysicEngine;
using UnityEngine;
using Xunit;

public class ExpressionTests : SceneTest
{
    [Fact]
    public void SpeedChainsGiveTheCharactersRunSpeedPlusSumTimesProduct()
    {
        Level.Floor();
        AtomicCharacter character = Level.AtomicPlayer(Vector3.zero);
        var bonus = new AtomicValue<float>(0.5f);
        character.Get<FloatSumExpression>("SpeedSumExpression").Append(bonus);
        character.Get<FloatMultiplyExpression>("SpeedMultiplyExpression").Append(new AtomicValue<float>(2f));
        character.GetVariable<Vector3>("MoveDirection").Value = Vector3.forward;

        EngineHost.Seconds(1f);
        // A run speed of 3.5 fits both values: (3.5 + 0.5) × 2 = 8, and after the bonus is removed
        // 3.5 × 2 = 7.
        Assert.Equal(8f, character.core.velocityComponent.velocityHorizontal.Value, 1);

        // Removing the same instance that was appended takes the bonus out of the sum.
        character.Get<FloatSumExpression>("SpeedSumExpression").Remove(bonus);
        EngineHost.Seconds(1f);
        Assert.Equal(7f, character.core.velocityComponent.velocityHorizontal.Value, 1);
    }

    [Fact]
    public void EmptyAndFilledChainsGiveTheirRules()
    {
        var and = new AndExpression();
        var product = new FloatMultiplyExpression();
        var sum = new IntSumExpression();
        var vectors = new Vector3SumExpression();
        // Empty chains give true for and, 0 for the product rather than 1, and 0 and the zero
        // vector for the sums.
        Assert.True(and.Invoke());
        Assert.Equal(0f, product.Invoke());
        Assert.Equal(0, sum.Invoke());
        Assert.Equal(Vector3.zero, vectors.Invoke());

        and.Append(new AtomicValue<bool>(true));
        and.Append(new AtomicValue<bool>(false));
        product.Append(new AtomicValue<float>(3f));
        product.Append(new AtomicValue<float>(0.5f));
        sum.Append(new AtomicValue<int>(2));
        sum.Append(new AtomicValue<int>(-5));
        vectors.Append(new AtomicValue<Vector3>(Vector3.up));
        vectors.Append(new AtomicValue<Vector3>(Vector3.right));
        // Filled: true and false gives false, 3 × 0.5 = 1.5, 2 + (-5) = -3, and up + right = (1,
        // 1, 0).
        Assert.False(and.Invoke());
        Assert.Equal(1.5f, product.Invoke());
        Assert.Equal(-3, sum.Invoke());
        Assert.Equal(new Vector3(1f, 1f, 0f), vectors.Invoke());
    }
}
