/*
 * Holds the answer to a multiplication surplus trial while it is being built, and computes surplus
 * values for it. Init must run first: it reads the two option arrays and the order amount from the
 * trial, precomputes the best reachable surplus, and creates a three-slot answer item. SetX, SetY
 * and MultiplicationZInput then fill slots 0, 1 and 2 of that item. SetX also writes the current
 * surplus into the item's Content, and AnswerComplete later replaces it with the comma-joined
 * answer string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;


namespace WELVAZA
{
    /// <summary>
    /// Gets set when answer has been evaluated
    /// </summary>
    public class SurplusTrialAnswer
    {
        public int OrderAmount;
        public float MinSurplus;

        /// <summary>
        /// Pieces entered for the third answer slot, capped at _maxInputsMultiplicationZ entries;
        /// MultiplicationZ concatenates their contents in entry order.
        /// </summary>
        private List<TrialItem> _multiplicationZ = new List<TrialItem>();
        private int _maxInputsMultiplicationZ = 2;

        /// <summary>
        /// Aggregate answer item whose Items holds x, y and z in slots 0, 1 and 2. Its Content
        /// holds the current surplus after SetX, or the joined answer string after AnswerComplete.
        /// </summary>
        private TrialItem _fullAnswer;

        public TrialItem AnswerItem
        {
            get
            {
                return _fullAnswer;
            }
        }

        // Multiplication
        private TrialItem[] _xOptions;
        private TrialItem _x;

        // Multiplier
        private TrialItem[] _yOptions;
        /// <summary>
        /// Index of the currently shown y option; ChangeY moves it and SetY commits the option it
        /// points to into _y.
        /// </summary>
        private int _yIndex;
        private TrialItem _y;

        private TrialItem _z;

        public void Init(Trial trial)
        {
            _fullAnswer = ScriptableObject.CreateInstance<TrialItem>();
            _fullAnswer.Items = new TrialItem[3];

            // Multiplication
            _xOptions = trial.Items[0].Items;

            // Multiplicand
            _yOptions = trial.Items[1].Items;
            _yIndex = 0;

            // Content must be an integer string, or Int32.Parse throws. MinSurplus must be
            // computed after _xOptions and _yOptions are assigned, because the calculation loops
            // over both arrays.
            OrderAmount = Int32.Parse(trial.Content);
            MinSurplus = MultiplicationMiniminumSurplus(OrderAmount);

            _z = ScriptableObject.CreateInstance<TrialItem>();
        }

        public TrialItem GetX()
        {
            return _x;
        }

        public void SetX(TrialItem item)
        {
            _fullAnswer.Items[0] = item;

            _x = item;
            // Recomputed each time x changes. While y is unset this is the best surplus reachable
            // with this x; once y is set it is the exact surplus of x times y.
            _fullAnswer.Content = GetCurrentMultiplicationMiniminumSurplus().ToString();
        }

        public TrialItem ChangeY(bool isAddition)
        {
            // Steps are clamped to the array: with three options at index 2, adding keeps index 2,
            // and at index 0 subtracting keeps index 0.
            _yIndex = isAddition ? Mathf.Min(_yIndex + 1, _yOptions.Length - 1) : Mathf.Max(0, _yIndex - 1);
            return _yOptions[_yIndex];
        }

        public TrialItem GetY()
        {
            return _yOptions[_yIndex];
        }

        public TrialItem[] GetYChoices()
        {
            return _yOptions;
        }

        public TrialItem SetY()
        {
            // Until this runs _y stays null, so surplus calculations treat y as still open.
            _y = _yOptions[_yIndex];
            _fullAnswer.Items[1] = _y;
            return _y;
        }

        public string MultiplicationZInput(TrialItem item)
        {
            // Inputs past the cap are dropped, but the slot is still refreshed and returned. For
            // example, inputs "1", "2", "3" leave the content at "12".
            if (_multiplicationZ.Count < _maxInputsMultiplicationZ)
            {
                _multiplicationZ.Add(item);
            }

            _z.Content = MultiplicationZ;
            _fullAnswer.Items[2] = _z;

            return _z.Content;
        }

        public string MultiplicationZ
        {
            get
            {
                string str = "";

                foreach (TrialItem item in _multiplicationZ)
                {
                    str += item.Content;
                }

                return str;
            }
        }


        public TrialItem GetZ()
        {
            return _z;
        }

        public void AnswerComplete()
        {
            _fullAnswer.Content = GetAnswerString();
        }

        public string GetAnswerString()
        {
            // A null x or y yields an empty field between the commas rather than an exception.
            return _x?.Content + "," + _y?.Content + "," + _z?.Content;
        }

        public float MultiplicationMiniminumSurplus(int orderAmount)
        {
            // For each x, finds the smallest x·y product that reaches the order, then keeps the
            // smallest surplus over all x. Example: order 23, x options 4 and 6, y options 3 and
            // 5. x=4 reaches at most 20, so it only yields a value near float.MaxValue; x=6 gives
            // 30, so the result is 7. If no pair reaches the order, the result stays near
            // float.MaxValue. Contents must parse as invariant-culture floats.
            float surplus = float.MaxValue;

            foreach (var _x in _xOptions)
            {
                float multiplier = float.Parse(_x.Content, CultureInfo.InvariantCulture);
                float minOptimalMultiplicand = float.MaxValue;

                foreach (var _y in GetYChoices())
                {
                    float multiplicand = float.Parse(_y.Content, CultureInfo.InvariantCulture);

                    float order1 = multiplier * multiplicand;
                    if (order1 >= orderAmount && order1 < minOptimalMultiplicand)
                    {
                        minOptimalMultiplicand = order1;
                    }
                }

                float surplus1 = minOptimalMultiplicand - orderAmount;
                if (surplus1 >= 0 && surplus1 <= surplus)
                {
                    surplus = surplus1;
                }
            }

            return surplus;
        }

        public float GetCurrentMultiplicationMiniminumSurplus()
        {
            if (_x == null)
            {
                // Before x is chosen, the minimum precomputed over all options is returned.
                return MinSurplus;
            }

            if (_y == null)
            {
                // Same search as MultiplicationMiniminumSurplus but limited to the chosen x; for
                // example, x 6 with y options 3 and 5 and order 23 returns 7.
                float surplus = float.MaxValue;

                float multiplier = float.Parse(_x.Content, CultureInfo.InvariantCulture);
                float minOptimalMultiplicand = float.MaxValue;

                foreach (var _y in GetYChoices())
                {
                    float multiplicand = float.Parse(_y.Content, CultureInfo.InvariantCulture);

                    float order = multiplier * multiplicand;
                    if (order >= OrderAmount && order < minOptimalMultiplicand)
                    {
                        minOptimalMultiplicand = order;
                    }
                }

                float minSurplus = minOptimalMultiplicand - OrderAmount;
                if (minSurplus >= 0 && minSurplus <= surplus)
                {
                    surplus = minSurplus;
                }

                return surplus;
            }

            float _multiplier = float.Parse(_x.Content, CultureInfo.InvariantCulture);
            float _multiplicand = float.Parse(_y.Content, CultureInfo.InvariantCulture);

            // With both values chosen the result can be negative: x 4, y 5 and order 23 give -3.
            return _multiplier * _multiplicand - OrderAmount;
        }
    }
}
