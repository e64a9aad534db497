/*
 * Tests InvocationList and InvocationActionList. Handlers run in list order, and an index passed
 * to Subscribe inserts there. A handler removed during Invoke is skipped at once. A handler added
 * during Invoke runs in the same pass only if it lands after the running handler, and every other
 * handler still runs exactly once.
 */
using System;
using System.Collections.Generic;
using Xunit;

namespace Rock.Tests
{
    public class InvocationListTests
    {
        [Fact]
        public void InvocationListCallsHandlersInSubscriptionOrder()
        {
            var list = new InvocationList<int>();
            var log = new List<string>();
            EventHandler<int> a = v => log.Add("a" + v);
            EventHandler<int> b = v => log.Add("b" + v);
            list.Subscribe(a);
            list.Subscribe(b);
            // Index 0 puts this handler ahead of a and b, so it logs first.
            list.Subscribe(v => log.Add("first" + v), 0);

            list.Invoke(1);
            // Unsubscribe returns true when it found the handler. The second Invoke then runs only
            // "first" and b.
            Assert.True(list.Unsubscribe(a));
            list.Invoke(2);

            Assert.Equal(new[] { "first1", "a1", "b1", "first2", "b2" }, log);
            // The "E" format writes the argument type's name.
            Assert.Equal("Int32", $"{list:E}");
        }

        [Fact]
        public void HandlerRemovedDuringInvokeIsSkippedAndOneAddedRunsNextTime()
        {
            var list = new InvocationList<int>();
            var log = new List<string>();
            EventHandler<int> removed = v => log.Add("removed");
            EventHandler<int> added = v => log.Add("added");
            bool first = true;
            list.Subscribe(v =>
            {
                log.Add("a");
                if (first)
                {
                    first = false;
                    // Removing during Invoke makes the pending handler skip this pass. The handler
                    // added here waits for the next Invoke.
                    list.Unsubscribe(removed);
                    list.Subscribe(added);
                }
            });
            list.Subscribe(removed);

            list.Invoke(0);
            Assert.Equal(new[] { "a" }, log);
            // Two handlers remain: the first one and added.
            Assert.Equal(2, list.Count);

            list.Invoke(0);
            Assert.Equal(new[] { "a", "a", "added" }, log);
        }

        [Fact]
        public void InvocationListRunsEachHandlerOnceWhenOneIsInsertedBeforeItDuringInvoke()
        {
            var list = new InvocationList<int>();
            var log = new List<string>();
            list.Subscribe(v => log.Add("a"));
            list.Subscribe(v =>
            {
                log.Add("b");
                // The Count check makes the insert happen only once. On the second pass Count is
                // already 4.
                if (list.Count == 3)
                {
                    list.Subscribe(w => log.Add("x"), 0);
                }
            });
            list.Subscribe(v => log.Add("c"));

            list.Invoke(0);

            // x is inserted ahead of the running handler, yet a, b and c each run exactly once and
            // x does not run in this pass.
            Assert.Equal("a b c", string.Join(" ", log));
        }

        [Fact]
        public void InvocationActionListSkipsAHandlerRemovedDuringInvoke()
        {
            var list = new InvocationActionList();
            var log = new List<string>();
            Action removed = () => log.Add("removed");
            list.Subscribe(removed);
            list.Subscribe(() =>
            {
                log.Add("first");
                list.Unsubscribe(removed);
            }, 0);

            list.Invoke();
            list.Invoke();

            Assert.Equal(new[] { "first", "first" }, log);
            // The list is enumerable, and only the removing handler is left in it.
            Assert.Single(list);
        }

        [Theory]
        [InlineData(0, "a b c | x a b c")]
        [InlineData(2, "a b x c | a b x c")]
        public void InvocationActionListRunsEachHandlerOnceWhenOneIsInsertedDuringInvoke(int index, string expected)
        {
            var list = new InvocationActionList();
            var log = new List<string>();
            list.Subscribe(() => log.Add("a"));
            list.Subscribe(() =>
            {
                log.Add("b");
                if (list.Count == 3)
                {
                    // At index 0, x lands before b and waits for the next pass. At index 2 it
                    // lands after b and runs at once, which gives "a b x c".
                    list.Subscribe(() => log.Add("x"), index);
                }
            });
            list.Subscribe(() => log.Add("c"));

            list.Invoke();
            log.Add("|");
            list.Invoke();

            Assert.Equal(expected, string.Join(" ", log));
        }
    }
}
