/*
 * Turns keyboard polling into typed text. Each CheckKeys call reads the pressed keys, turns the
 * accepted ones into characters with shift applied, and appends a character only on the call where
 * its key is no longer down, by comparing against the previous call's set. Releases are seen only
 * between consecutive calls, so a key pressed and released between two calls is missed.
 * StartGetInput resets key tracking and shift but keeps the collected text, and GetText reads the
 * buffer at any time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace QuareNix
{
    public class KeyboardTextInput
    {
        /// <summary>
        /// Holds the collected text; backspace removes from it, and nothing here ever empties it
        /// completely.
        /// </summary>
        StringBuilder _textBuffer;
        /// <summary>
        /// Characters that were held at the previous CheckKeys; one that is here but missing from
        /// the new set counts as typed.
        /// </summary>
        List<char> _oldKeys;
        List<char> _newKeys;
        
        int _keyNum;
        /// <summary>
        /// Recomputed in every CheckKeys from either shift key; StartGetInput only resets it.
        /// </summary>
        bool _shift;

        public KeyboardTextInput()
        {
            _textBuffer = new StringBuilder();
            _oldKeys = new List<char>();
            _newKeys = new List<char>();
        }


        private void AddCharPress(char c)
        {
            // Char 8 deletes the last character, and on empty text it is dropped.
            if (c == 8 && _textBuffer.Length > 0 && _textBuffer[_textBuffer.Length-1] != 8)
            {
                _textBuffer.Length -= 1;
            }
            else if (c != 8)
            {
                _textBuffer.Append(c);
            }
        }

        public string GetText()
        {            
            return _textBuffer.ToString();
        }

        public void StartGetInput()
        {
            // Forgets keys seen before input started, so a key released before the next CheckKeys
            // is not typed.
            _oldKeys.Clear();
            _newKeys.Clear();
            _shift = false;
        }

        public void CheckKeys()
        {
            Keys[] keysPressed = Keyboard.GetState().GetPressedKeys();
            _newKeys.Clear();

            _shift = Keyboard.GetState().IsKeyDown(Keys.LeftShift) || Keyboard.GetState().IsKeyDown(Keys.RightShift);

            foreach (Keys k in keysPressed)
            {
                _keyNum = (int)k;
                
                // Uses Keys values as character codes, taking only backspace, space, digits and
                // letters, whose values match ASCII; other keys there (arrows, numpad, function
                // and Windows keys) are no characters.
                if (k == Keys.Back || k == Keys.Space || (k >= Keys.D0 && k <= Keys.D9) || (k >= Keys.A && k <= Keys.Z))
                {                    
                    if (!_shift)
                    {
                        // Without shift, letters move from uppercase to lowercase codes: Keys.A is
                        // 65, and adding 32 gives 97, 'a'. Digits, space and backspace fall
                        // outside the range and stay unchanged.
                        if (_keyNum >= 65 && _keyNum <= 93)
                        {
                            _keyNum = _keyNum + 32;
                        }
                    }
                    else
                    {
                        // With shift, letters stay uppercase and the digit row maps to
                        // punctuation, e.g. Keys.D2 (50) becomes '@'; space and backspace are
                        // unchanged.
                        switch (_keyNum)
                        {
                            case 48:// zero
                                _keyNum = ')';
                                break;
                            case 49:	// ones
                                _keyNum = '!';
                                break;
                            case 50:	// twos
                                _keyNum = '@';
                                break;
                            case 51:	// threes
                                _keyNum = '#';
                                break;
                            case 52:	// fours
                                _keyNum = '$';
                                break;
                            case 53:	// fives
                                _keyNum = '%';
                                break;
                            case 54:	// sixes
                                _keyNum = '^';
                                break;
                            case 55:	// sevens
                                _keyNum = '&';
                                break;
                            case 56:	// eights
                                _keyNum = '*';
                                break;
                            case 57:	// nines
                                _keyNum = '(';
                                break;                                                                                            
                        }
                    }
                    
                    // Each held key yields one entry; a key held across calls stays in both sets
                    // and produces nothing until it is released.
                    _newKeys.Add((char)_keyNum);
                }
            }

            // Typing happens on key-up, in the order the keys sit in the old set.
            foreach (char c in _oldKeys)
            {
                if (!_newKeys.Contains(c))
                {
                    AddCharPress(c);
                }
            }

            _oldKeys.Clear();
            // The new set becomes the baseline for the next call.
            _oldKeys.AddRange(_newKeys);
        }
    }
}
