# XCTConsole Arguments.py [args...]: prints the arguments and ends with their count as exit code.
import sys
print("arguments: " + " ".join(sys.argv[1:]))
sys.exit(len(sys.argv) - 1)
